namespace LibM5DriverInstall { public class FormM5Install : System.Windows.Forms.Form { } }
