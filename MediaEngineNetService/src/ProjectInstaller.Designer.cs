namespace MediaEngine.Net.Service
{
    [System.ComponentModel.RunInstaller(true)]
    public class ProjectInstaller : System.Configuration.Install.Installer
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.ServiceProcess.ServiceProcessInstaller RTCServiceProcessInstaller;
        private System.ServiceProcess.ServiceInstaller RTCServiceInstaller;

        public ProjectInstaller()
        {
            InitializeComponent();
        }

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.RTCServiceProcessInstaller = new System.ServiceProcess.ServiceProcessInstaller();
            this.RTCServiceInstaller = new System.ServiceProcess.ServiceInstaller();
            // 
            // RTCServiceProcessInstaller
            // 
            this.RTCServiceProcessInstaller.Account = System.ServiceProcess.ServiceAccount.LocalSystem;
            this.RTCServiceProcessInstaller.Password = null;
            this.RTCServiceProcessInstaller.Username = null;
            // 
            // RTCServiceInstaller
            // 
            this.RTCServiceInstaller.ServiceName = "ObrotroRTOptPackSvc";
            this.RTCServiceInstaller.DisplayName = "Obrotro HDX RealTime Optimization Pack Service";
            this.RTCServiceInstaller.Description = "Obrotro HDX RealTime Optimization Pack Service";
            this.RTCServiceInstaller.StartType = System.ServiceProcess.ServiceStartMode.Automatic;
            // 
            // ProjectInstaller
            // 
            this.Installers.AddRange(new System.Configuration.Install.Installer[] {
            this.RTCServiceProcessInstaller,
            this.RTCServiceInstaller});
        }

        #endregion
    }
}
