namespace DORLATIX.Suite.Shared.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.10.0.0")]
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
        public bool RememberPvOnlinePassword {
            get {
                return ((bool)(this["RememberPvOnlinePassword"]));
            }
            set {
                this["RememberPvOnlinePassword"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string PvOnlineUsername {
            get {
                return ((string)(this["PvOnlineUsername"]));
            }
            set {
                this["PvOnlineUsername"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string PvOnlinePassword {
            get {
                return ((string)(this["PvOnlinePassword"]));
            }
            set {
                this["PvOnlinePassword"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string PvOnlineToken {
            get {
                return ((string)(this["PvOnlineToken"]));
            }
            set {
                this["PvOnlineToken"] = value;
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
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AutoSignIn {
            get {
                return ((bool)(this["AutoSignIn"]));
            }
            set {
                this["AutoSignIn"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowProLicenseAgreement {
            get {
                return ((bool)(this["ShowProLicenseAgreement"]));
            }
            set {
                this["ShowProLicenseAgreement"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ProLicenseAgreementCount {
            get {
                return ((int)(this["ProLicenseAgreementCount"]));
            }
            set {
                this["ProLicenseAgreementCount"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DoNotAskForPvogLogSwlWhenEmpty {
            get {
                return ((bool)(this["DoNotAskForPvogLogSwlWhenEmpty"]));
            }
            set {
                this["DoNotAskForPvogLogSwlWhenEmpty"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ApplySamePvogLogSwlWhenEmpty {
            get {
                return ((bool)(this["ApplySamePvogLogSwlWhenEmpty"]));
            }
            set {
                this["ApplySamePvogLogSwlWhenEmpty"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public int FakeSwlToApplyPvogLogs {
            get {
                return ((int)(this["FakeSwlToApplyPvogLogs"]));
            }
            set {
                this["FakeSwlToApplyPvogLogs"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool SelectSwl {
            get {
                return ((bool)(this["SelectSwl"]));
            }
            set {
                this["SelectSwl"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Collections.Generic.List<global::DORLATIX.Security.ExpWarningItem> ExpWarningItems {
            get {
                return ((global::System.Collections.Generic.List<global::DORLATIX.Security.ExpWarningItem>)(this["ExpWarningItems"]));
            }
            set {
                this["ExpWarningItems"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool PermissionsNoticeDontShowAgain {
            get {
                return ((bool)(this["PermissionsNoticeDontShowAgain"]));
            }
            set {
                this["PermissionsNoticeDontShowAgain"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool PermissionsNoticeRemindMe {
            get {
                return ((bool)(this["PermissionsNoticeRemindMe"]));
            }
            set {
                this["PermissionsNoticeRemindMe"] = value;
            }
        }
    }
}
