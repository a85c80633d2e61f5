// Stand-in for the WinRT PackageManager: the store packages installed for the user. None is
// installed unless a test's own call installs one.
using System.Collections.Generic;
using Windows.ApplicationModel;

namespace Windows.Management.Deployment
{
    public sealed class PackageManager
    {
        private static readonly List<Package> Installed = new List<Package>();

        public IEnumerable<Package> FindPackages()
        {
            lock (Installed)
            {
                return Installed.ToArray();
            }
        }

        /// <summary>
        /// For tests only: installs a package of the publisher.
        /// </summary>
        public static void InstallForTest(string publisherId)
        {
            lock (Installed)
            {
                Installed.Add(new Package(new PackageId(publisherId)));
            }
        }

        /// <summary>
        /// For tests only: removes every installed package.
        /// </summary>
        public static void RemoveAllForTest()
        {
            lock (Installed)
            {
                Installed.Clear();
            }
        }
    }
}

namespace Windows.ApplicationModel
{
    public sealed class Package
    {
        internal Package(PackageId id)
        {
            Id = id;
        }

        public PackageId Id { get; private set; }
    }

    public sealed class PackageId
    {
        internal PackageId(string publisherId)
        {
            PublisherId = publisherId;
        }

        public string PublisherId { get; private set; }
    }
}
