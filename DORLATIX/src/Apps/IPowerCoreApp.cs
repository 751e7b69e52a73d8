/*
 * Declares what an application exposes to its host: the form type to create, whether it runs as
 * one instance or many, its images, and a launch argument. It also states the global permission
 * and technician status the application requires, and has methods for received arguments and for
 * resetting settings.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DORLATIX.Security.V2;
using DORLATIX.Web.Client;

namespace DORLATIX.Apps
{
    public delegate void ApplicationFormEventHandler(object sender, ApplicationFormEventArgs e);

    public interface IApplicationForm
    {
        string ApplicationName { get; }
    }

    public interface IPowerCoreApp
    {    
        Type MainFormType { get; }   
        ApplicationInstanceStyle InstanceStyle { get; }     
        Image ApplicationImage { get; }       
        Image SmallApplicationImage { get; }           
        string LaunchArgument { get; }
        Permission RequiresGlobalPermission { get; }
        bool RequiresTechnician { get; }
        void ArgsReceived(string[] args);
        void ResetSettings();
        string Name { get; }
    }
}
