namespace System
{
    /// <summary>
    /// Exception extension methods
    /// </summary>
    public static class ExceptionExt
    {
        /// <summary>
        /// Method returns inner exception of specified exception
        /// </summary>
        /// <param name="extensible">Exception object</param>
        public static T TryGetInner<T>(this Exception extensible) where T : Exception
        {
            // Method has failed - end of inners
            if (extensible == null)
            {
                // Reached when the chain of inner exceptions ends without a match, so the result
                // is null.
                return default(T);
            }
            // Gets exception
            else if (extensible is T)
            {
                // The outermost match wins, checked before any inner exception.
                return extensible as T;
            }
            // Try to get inner of inner
            else
            {
                // Recursion walks one InnerException per call; a null inner ends it in the branch
                // above.
                return extensible.InnerException.TryGetInner<T>();
            }
        }
    }
}
