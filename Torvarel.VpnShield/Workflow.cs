/*
 * Contracts for views with an initialized flag, activation, named actions and relocalization.
 */
namespace Torvarel.VpnShield
{
	internal interface IWorkflowControl
	{
		bool IsInitialize { get; set; }

		void Initialize();
		void Activate();
		void Deactivate();

		void DoAction(string action);
	}

	internal interface ILocalizeControl
	{
		void Localize();
	}
}
