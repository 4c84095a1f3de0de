// Stand-in for ADSICtrlNet (ADSIControl / ADSIControlClass), the COM control that creates, finds and
// deletes IIS virtual directories of the default web site. There is no IIS here: the stand-in keeps
// each virtual directory as a value (virtual path = physical folder) under
// HKEY_LOCAL_MACHINE\SOFTWARE\ADSICtrlNet\VirtualDirectories of the (on Mono emulated) registry.
using System;
using Microsoft.Win32;

namespace ADSICtrlNet
{
    public interface ADSIControl
    {
        void CreateVDir(string virtualPath, string physicalPath);
        bool ExistsVDir(string virtualPath);
        void DeleteVDir(string virtualPath);
    }

    public class ADSIControlClass : ADSIControl
    {
        const string Key = @"SOFTWARE\ADSICtrlNet\VirtualDirectories";

        public void CreateVDir(string virtualPath, string physicalPath)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(Key))
                key.SetValue(virtualPath, physicalPath);
        }

        public bool ExistsVDir(string virtualPath)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(Key))
                return key.GetValue(virtualPath) != null;
        }

        public void DeleteVDir(string virtualPath)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(Key))
                key.DeleteValue(virtualPath, false);
        }
    }
}
