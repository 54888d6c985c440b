// Stand-in for Z.ExtensionMethods (not served): only ToInt(), which the project calls.
using System;

namespace Z.ExtensionMethods.Object.Common
{
    public static class ObjectExtensions
    {
        public static int ToInt(this object @this)
        {
            return Convert.ToInt32(@this);
        }
    }
}
