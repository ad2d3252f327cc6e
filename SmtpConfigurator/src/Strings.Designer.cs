namespace SmtpConfigurator {
    /// <summary>
    ///   Classe di risorse fortemente tipizzata per le ricerche di stringhe localizzate e così via.
    /// </summary>
    // Questa classe è stata generata automaticamente dalla classe StronglyTypedResourceBuilder.
    // tramite uno strumento quale ResGen o Visual Studio.
    // Per aggiungere o rimuovere un membro, modificare il file con estensione ResX ed eseguire nuovamente ResGen
    // con l'opzione /str oppure ricompilare il progetto VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Strings() {
        }
        
        /// <summary>
        ///   Restituisce l'istanza di ResourceManager nella cache utilizzata da questa classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SmtpConfigurator.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Esegue l'override della proprietà CurrentUICulture del thread corrente per tutte le
        ///   ricerche di risorse eseguite utilizzando questa classe di risorse fortemente tipizzata.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string Error_Email {
            get {
                return ResourceManager.GetString("Error_Email", resourceCulture);
            }
        }
        
        internal static string Error_Port {
            get {
                return ResourceManager.GetString("Error_Port", resourceCulture);
            }
        }
        
        internal static string mbox_IncludeSupportTeam {
            get {
                return ResourceManager.GetString("mbox_IncludeSupportTeam", resourceCulture);
            }
        }
        
        internal static string OptionSendLog_Text {
            get {
                return ResourceManager.GetString("OptionSendLog_Text", resourceCulture);
            }
        }
        
        internal static string StepConfiguration_Description {
            get {
                return ResourceManager.GetString("StepConfiguration_Description", resourceCulture);
            }
        }
        
        internal static string StepConfiguration_Title {
            get {
                return ResourceManager.GetString("StepConfiguration_Title", resourceCulture);
            }
        }
        
        internal static string StepSmtp_AdvancedMessageBox_Finished {
            get {
                return ResourceManager.GetString("StepSmtp_AdvancedMessageBox_Finished", resourceCulture);
            }
        }
        
        internal static string StepSmtp_AdvancedMessageBox_TextError {
            get {
                return ResourceManager.GetString("StepSmtp_AdvancedMessageBox_TextError", resourceCulture);
            }
        }
        
        internal static string StepSmtp_AdvancedMessageBox_TextTimeout {
            get {
                return ResourceManager.GetString("StepSmtp_AdvancedMessageBox_TextTimeout", resourceCulture);
            }
        }
        
        internal static string StepSmtp_btnAdd {
            get {
                return ResourceManager.GetString("StepSmtp_btnAdd", resourceCulture);
            }
        }
        
        internal static string StepSmtp_btnRemove {
            get {
                return ResourceManager.GetString("StepSmtp_btnRemove", resourceCulture);
            }
        }
        
        internal static string StepSmtp_btnTestConnection {
            get {
                return ResourceManager.GetString("StepSmtp_btnTestConnection", resourceCulture);
            }
        }
        
        internal static string StepSmtp_chkAuthentication {
            get {
                return ResourceManager.GetString("StepSmtp_chkAuthentication", resourceCulture);
            }
        }
        
        internal static string StepSmtp_chkIncludeSupport {
            get {
                return ResourceManager.GetString("StepSmtp_chkIncludeSupport", resourceCulture);
            }
        }
        
        internal static string StepSmtp_ConnectionNotSuccessful {
            get {
                return ResourceManager.GetString("StepSmtp_ConnectionNotSuccessful", resourceCulture);
            }
        }
        
        internal static string StepSmtp_Description {
            get {
                return ResourceManager.GetString("StepSmtp_Description", resourceCulture);
            }
        }
        
        internal static string StepSmtp_lblFrom {
            get {
                return ResourceManager.GetString("StepSmtp_lblFrom", resourceCulture);
            }
        }
        
        internal static string StepSmtp_lblLogin {
            get {
                return ResourceManager.GetString("StepSmtp_lblLogin", resourceCulture);
            }
        }
        
        internal static string StepSmtp_lblPassword {
            get {
                return ResourceManager.GetString("StepSmtp_lblPassword", resourceCulture);
            }
        }
        
        internal static string StepSmtp_lblPort {
            get {
                return ResourceManager.GetString("StepSmtp_lblPort", resourceCulture);
            }
        }
        
        internal static string StepSmtp_lblRootUser {
            get {
                return ResourceManager.GetString("StepSmtp_lblRootUser", resourceCulture);
            }
        }
        
        internal static string StepSmtp_lblServer {
            get {
                return ResourceManager.GetString("StepSmtp_lblServer", resourceCulture);
            }
        }
        
        internal static string StepSmtp_lblTo {
            get {
                return ResourceManager.GetString("StepSmtp_lblTo", resourceCulture);
            }
        }
        
        internal static string StepSmtp_Title {
            get {
                return ResourceManager.GetString("StepSmtp_Title", resourceCulture);
            }
        }
    }
}
