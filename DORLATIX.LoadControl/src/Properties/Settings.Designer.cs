namespace DORLATIX.LoadControl.Properties {
    
    
    /// <summary>
    /// The load manager's user settings. Increments (tolerances) and set points are in native
    /// units: rpm, ft/s, ft-lb, ft/s² and percent.
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool RequiresUpgrade {
            get {
                return ((bool)(this["RequiresUpgrade"]));
            }
            set {
                this["RequiresUpgrade"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public double rpmTolerance {
            get {
                return ((double)(this["rpmTolerance"]));
            }
            set {
                this["rpmTolerance"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1.4666666666666666")]
        public double speedTolerance {
            get {
                return ((double)(this["speedTolerance"]));
            }
            set {
                this["speedTolerance"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public double torqueTolerance {
            get {
                return ((double)(this["torqueTolerance"]));
            }
            set {
                this["torqueTolerance"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.14666666666666667")]
        public double accelerationTolerance {
            get {
                return ((double)(this["accelerationTolerance"]));
            }
            set {
                this["accelerationTolerance"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public double brakePercentTolerance {
            get {
                return ((double)(this["brakePercentTolerance"]));
            }
            set {
                this["brakePercentTolerance"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double rpmSetPoint {
            get {
                return ((double)(this["rpmSetPoint"]));
            }
            set {
                this["rpmSetPoint"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double speedSetPoint {
            get {
                return ((double)(this["speedSetPoint"]));
            }
            set {
                this["speedSetPoint"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double accelSetPoint {
            get {
                return ((double)(this["accelSetPoint"]));
            }
            set {
                this["accelSetPoint"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double torqueSetPoint1 {
            get {
                return ((double)(this["torqueSetPoint1"]));
            }
            set {
                this["torqueSetPoint1"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double torqueSetPoint2 {
            get {
                return ((double)(this["torqueSetPoint2"]));
            }
            set {
                this["torqueSetPoint2"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double brakeSetPoint1 {
            get {
                return ((double)(this["brakeSetPoint1"]));
            }
            set {
                this["brakeSetPoint1"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double brakeSetPoint2 {
            get {
                return ((double)(this["brakeSetPoint2"]));
            }
            set {
                this["brakeSetPoint2"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Off")]
        public global::DORLATIX.Devices.DynoRT.CPU.Commands.LoadControlSource loadControlSource {
            get {
                return ((global::DORLATIX.Devices.DynoRT.CPU.Commands.LoadControlSource)(this["loadControlSource"]));
            }
            set {
                this["loadControlSource"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool tieDrumSourcesTogether {
            get {
                return ((bool)(this["tieDrumSourcesTogether"]));
            }
            set {
                this["tieDrumSourcesTogether"] = value;
            }
        }
    }
}
