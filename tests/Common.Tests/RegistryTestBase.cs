using System;
using Microsoft.Win32;

namespace Common.Tests
{
    /// <summary>
    /// Gives each test a registry path of its own under HKCU, deleted after the test.
    /// </summary>
    public abstract class RegistryTestBase : IDisposable
    {
        protected readonly string RegistryPath = @"Software\CommonTests\" + Guid.NewGuid();

        public void Dispose()
        {
            Registry.CurrentUser.DeleteSubKeyTree(RegistryPath, false);
        }
    }
}
