/*
 * Hands an exception, tagged with module and method names, to the LogException extension.
 */
using System;

namespace RenneZo.Mobile
{
    public static class AppHelper
    {
        public static void LogError(string module, string method, Exception exception)
        {
            exception.LogException(module, method);
        }
    }
}
