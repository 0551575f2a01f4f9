/*
 * Returns a new random GUID in its default 36-character hyphenated form.
 */
using System;

namespace CSharpSocket.Scripts.LocalNotificationPlugin
{
    public class PlatformUtility
    {
        public static string GenerateGUID()
        {
            return Guid.NewGuid().ToString();
        }
    }
}
