using System;
namespace M5FlashLib {
 public enum eBootModes { cfERASE_ONLY, cfNORMAL }
 public class ProgressT { public string ProgressStr; public bool Verbose; }
 public class COMHandle { public static void Log(string s){} public byte[] afByteSerialBuffer; public ushort NewBaudRateValue; public void sSerialWrite(ref byte[] b){} public int SerialRead_RX64M_Command(){return 0;} public bool NewBaudRateCom(){return true;} }
 public class TopMostMessageBox { public static System.Windows.Forms.DialogResult Show(string a,string b,System.Windows.Forms.MessageBoxButtons c,System.Windows.Forms.MessageBoxIcon d){return 0;} }
 public class FSMFlash { public enum EnumProgramCaller { RENRORIX } }
 public partial class FSMBoot {
  const ushort cf_ERROR = 0xFFFF; byte error_retry; string vfFSMErrorHandle, vfStrErrorString; ushort vfActualState; byte RX64M_Fsm_Status, RX64M_Sts; byte[] RX64M_RX_Buf, RX64M_TX_Buf; ushort vfProgrammingBaudRate; const uint RX64M_RX_DELAY_MS = 1; eBootModes vfBootModeActive; COMHandle vfCOMHandle; ProgressT vfFSMProgressHandle;
  void Log(string s){} void sTransitionFSM(ref byte s){} void RX64M_change_sts(ref byte s){} void RX64M_command_change_status(ref byte s){}
  ushort RX64M_Synchronization_Cmd(){return 0;} ushort RX64M_ID_Authentication_Mode_Acquisition_Cmd(){return 0;} ushort RX64M_Area_Erase_Cmd(byte a){return 0;} ushort RX64M_Configuration_Clearing_Cmd(){return 0;} ushort RX64M_Programming_Cmd(){return 0;} ushort RX64M_OFS_Setting_Cmd(){return 0;} ushort RX64M_Endian_Setting_Cmd(){return 0;} ushort RX64M_ID_code_setting_Cmd(){return 0;} ushort RX64M_ID_code_acquisition_Cmd(){return 0;} ushort RX64M_command_protection_setting_Cmd(){return 0;}
 }
}
