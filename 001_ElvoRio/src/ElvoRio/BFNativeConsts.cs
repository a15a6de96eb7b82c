/*
 * Holds Win32 constant values as fields of a static class for use with native calls: message
 * codes, flag bits, error and result codes, and handle sentinels. Most are const, so their values
 * are compiled into the calling code. IntPtr and Guid values are static readonly because those
 * types cannot be const. Several constants are built from others, so changing a base value such as
 * TV_FIRST, HDM_FIRST or SECTION_MAP_READ moves every value derived from it. The numeric types
 * vary (int, uint, ushort, byte), so comparing against a value of another type may need a cast.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security;

#pragma warning disable 1591

namespace ElvoRio
{
	[SuppressUnmanagedCodeSecurity]
	public static class BFNativeConsts
	{
		// Thanks to http://www.pinvoke.net (http://www.pinvoke.net/default.aspx/kernel32.contextsize) for HUGE part of the framework. Coupled with the OFFICIAL MSDN 
		// documents and the non-generated header files (WinBase.h). Note we are including all these constants, not just what we might or might not use...
		///////////////////////////////////////////////////////////////////////////////////////////////////
		//
		// GENERIC

		public static readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);
		/// <summary>
		/// An int of -1 has the same bits as the uint 0xFFFFFFFF. Comparing it with an unsigned
		/// attribute result needs a cast on one side. It is readonly rather than const, so callers
		/// read it at run time.
		/// </summary>
		public static readonly int INVALID_FILE_ATTRIBUTES = -1;

		public const int STGTY_STREAM = 2;
		public const uint EXITCODE_STILL_ACTIVE = 259;		// WONT FIX/STILL_ACTIVE (0x00000103) Custom uint type for transparent Managed and For GetExitCodeProcess.
		public const int CCHILDREN_TITLEBAR = 5;
		public const uint DM_INTERLACED = 0x00000002;
		public const uint EC_COMPLETE = 1;
		public const uint EC_USERABORT = 2;
		public const uint EC_ERRORABORT = 3;
		public const uint HOVER_DEFAULT = 0xFFFFFFFF;
		public const uint STANDARD_RIGHTS_REQUIRED = 0x000F0000;
		public const uint SECTION_QUERY = 0x0001;
		public const uint SECTION_MAP_WRITE = 0x0002;
		public const uint SECTION_MAP_READ = 0x0004;
		public const uint SECTION_MAP_EXECUTE = 0x0008;
		public const uint SECTION_EXTEND_SIZE = 0x0010;
		public const uint SECTION_MAP_EXECUTE_EXPLICIT = 0x0020;		// // not included in SECTION_ALL_ACCESS
		/// <summary>
		/// The ORed bits give 0x000F0000 | 0x1 | 0x2 | 0x4 | 0x8 | 0x10 = 0x000F001F.
		/// </summary>
		public const uint SECTION_ALL_ACCESS = (STANDARD_RIGHTS_REQUIRED | SECTION_QUERY | SECTION_MAP_WRITE | SECTION_MAP_READ | SECTION_MAP_EXECUTE | SECTION_EXTEND_SIZE);
		public const uint CDRF_DODEFAULT = 0;
		public const uint CDRF_NEWFONT = 0x00000002;
		public const uint CDRF_SKIPDEFAULT = 0x00000004;
		public const uint CDRF_DOERASE = 0x00000008;
		public const uint CDRF_SKIPPOSTPAINT = 0x00000100;
		public const uint CDRF_NOTIFYPOSTPAINT = 0x00000010;
		public const uint CDRF_NOTIFYITEMDRAW = 0x00000020;
		/// <summary>
		/// This has the same value as CDRF_NOTIFYITEMDRAW (0x20), so a returned value cannot tell
		/// the two requests apart.
		/// </summary>
		public const uint CDRF_NOTIFYSUBITEMDRAW = CDRF_NOTIFYITEMDRAW;
		public const uint CDRF_NOTIFYPOSTERASE = 0x00000040;
		public const int DRAGDROP_S_CANCEL = 0x00040101;
		public const int DRAGDROP_S_USEDEFAULTCURSORS = 0x00040102;
		public const int DATA_S_SAMEFORMATETC = 0x00040130;
		public const uint APPCOMMAND_VOLUME_MUTE = 0x00080000;
		public const uint APPCOMMAND_VOLUME_DOWN = 0x00090000;
		public const uint APPCOMMAND_VOLUME_UP = 0x000a0000;
		/// <summary>
		/// S_OK and S_FALSE are both success codes, so a result check that treats only S_OK as
		/// success will reject S_FALSE.
		/// </summary>
		public const uint S_FALSE = 1;
		public const uint S_OK = 0;
		/// <summary>
		/// These HRESULTs are uint because they exceed int.MaxValue. An int HRESULT, as carried by
		/// exceptions, has to be cast before comparing.
		/// </summary>
		public const uint E_INVALIDARG = 0x80070057;
		public const uint E_OUTOFMEMORY = 0x8007000E;
		public const uint E_NOTIMPL_UINT = 0x80004001;
		/// <summary>
		/// The long literal is cut to its low 32 bits by the unchecked cast, giving -2147467263.
		/// This is the int form of the same bits as E_NOTIMPL_UINT.
		/// </summary>
		public const int E_NOTIMPL_INT = unchecked((int)0X80004001L);
		public const uint DFM_MERGECONTEXTMENU = 0x00000001;
		public const uint DFM_INVOKECOMMAND = 0x00000002;
		public const uint DFM_GETHELPTEXT = 5;
		public const uint DFM_WM_MEASUREITEM = 6;
		public const uint DFM_WM_DRAWITEM = 7;
		public const uint DFM_WM_INITMENUPOPUP = 8;
		public const uint DFM_VALIDATECMD = 9;
		public const uint DFM_MERGECONTEXTMENU_TOP = 10;
		public const uint DFM_GETHELPTEXTW = 11;
		public const uint DFM_INVOKECOMMANDEX = 12;
		public const uint DFM_MAPCOMMANDNAME = 13;
		public const uint DFM_GETDEFSTATICID = 14;
		public const uint DFM_GETVERBW = 15;
		public const uint DFM_GETVERBA = 16;
		public const uint DFM_MERGECONTEXTMENU_BOTTOM = 17;
		public const uint DFM_MODIFYQCMFLAGS = 18;
		/// <summary>
		/// EC_LEFTMARGIN and EC_RIGHTMARGIN share the values 1 and 2 with EC_COMPLETE and
		/// EC_USERABORT. Only the call they are used with tells them apart.
		/// </summary>
		public const uint EC_LEFTMARGIN = 1;
		public const uint EC_RIGHTMARGIN = 2;
		public const uint EC_USEFONTINFO = 0xffff;
		public const uint FIND_FIRST_EX_CASE_SENSITIVE = 0x1;
		public const uint FIND_FIRST_EX_LARGE_FETCH = 0x2;
		public const uint TV_FIRST = 0x1100;
		/// <summary>
		/// 0x1100 + 44 = 0x112C, and the next line gives 0x112D.
		/// </summary>
		public const uint TVM_SETEXTENDEDSTYLE = (TV_FIRST + 44);
		public const uint TVM_GETEXTENDEDSTYLE = (TV_FIRST + 45);
		/// <summary>
		/// Each TVS_EX value is a separate bit, so several can be ORed into one extended style.
		/// </summary>
		public const uint TVS_EX_NOSINGLECOLLAPSE = 0x0001;
		public const uint TVS_EX_MULTISELECT = 0x0002;
		public const uint TVS_EX_DOUBLEBUFFER = 0x0004;
		public const uint TVS_EX_NOINDENTSTATE = 0x0008;
		public const uint TVS_EX_RICHTOOLTIP = 0x0010;
		public const uint TVS_EX_AUTOHSCROLL = 0x0020;
		public const uint TVS_EX_FADEINOUTEXPANDOS = 0x0040;
		public const uint TVS_EX_PARTIALCHECKBOXES = 0x0080;
		public const uint TVS_EX_EXCLUSIONCHECKBOXES = 0x0100;
		public const uint TVS_EX_DIMMEDCHECKBOXES = 0x0200;
		public const uint TVS_EX_DRAWIMAGEASYNC = 0x0400;

		///////////////////////////////////////////////////////////////////////////////////////////////////
		//
		// WINERROR.H
		// 
		// https://msdn.microsoft.com/en-us/library/cc231198.aspx
	
		public const int ERROR_ACCESS_DENIED = 0x00000005;					// Access is denied.
		/// <summary>
		/// Win32 error codes are int so they compare directly with Marshal.GetLastWin32Error; 0x12
		/// is 18.
		/// </summary>
		public const int ERROR_NO_MORE_FILES = 0x00000012;					// (ERROR_NO_MORE_FILES) There are no more files.
		public const int ERROR_GEN_FAILURE = 0x0000001F;					// (ERROR_GEN_FAILURE) A device attached to the system is not
	// functioning.
		public const int ERROR_INVALID_PARAMETER = 0x00000057;				// One of the parameters was invalid.
		/// <summary>
		/// 0xEA is 234, meaning the buffer was too small and the call should be repeated with a
		/// larger one.
		/// </summary>
		public const int ERROR_MORE_DATA = 0x000000EA;						// More data is available.
		/// <summary>
		/// This is 259 as an int, the same number as the uint EXITCODE_STILL_ACTIVE.
		/// </summary>
		public const int ERROR_NO_MORE_ITEMS = 0x00000103;					// (ERROR_NO_MORE_ITEMS) No more data is available.
		public const int ERROR_TIMEOUT = 0x000005B4;						// (ERROR_TIMEOUT) This operation returned because the timeout
	// period expired.
		public const int ERROR_BAD_CONFIGURATION = 0x0000064A;				// (ERROR_BAD_CONFIGURATION) The configuration data for this product
	// is corrupt. Contact your support personnel.
		public const int ERROR_custom_FILEINUSE = unchecked((int)0xFFFFFFFF80070020);					// Used to be [FileUsedOrLocked]
		/// <summary>
		/// The unchecked cast keeps the low 32 bits, 0x80070091. That is the 0x8007 HRESULT form
		/// wrapping a Win32 code in its low 16 bits, the form an exception's HResult property
		/// carries, so these compare against HResult rather than against last-error codes.
		/// </summary>
		public const int ERROR_custom_DIRECTORY_NOT_EMPTY = unchecked((int)0xFFFFFFFF80070091);			// Used to be [DirectoryNotEmpty]
		public const int ERROR_custom_FILE_NOT_FOUND = unchecked((int)0xFFFFFFFF80070002);				// Used to be [FileNotFound]

		///////////////////////////////////////////////////////////////////////////////////////////////////
		//
		// PARENT.H
	
		public const uint SB_LINEUP = 0;
		/// <summary>
		/// Vertical and horizontal scroll codes share values (LINEUP/LINELEFT = 0,
		/// LINEDOWN/LINERIGHT = 1, and so on). Code must already know which bar sent the message.
		/// </summary>
		public const uint SB_LINELEFT = 0;
		public const uint SB_LINEDOWN = 1;
		public const uint SB_LINERIGHT = 1;
		public const uint SB_PAGEUP = 2;
		public const uint SB_PAGELEFT = 2;
		public const uint SB_PAGEDOWN = 3;
		public const uint SB_PAGERIGHT = 3;
		public const uint SB_THUMBPOSITION = 4;
		public const uint SB_THUMBTRACK = 5;
		public const uint SB_TOP = 6;
		public const uint SB_LEFT = 6;
		public const uint SB_BOTTOM = 7;
		public const uint SB_RIGHT = 7;
		public const uint SB_ENDSCROLL = 8;
		public const uint MA_ACTIVATE = 1;
		public const uint MA_ACTIVATEANDEAT = 2;
		public const uint SECURITY_DESCRIPTOR_REVISION = 1;		// winnt.h
		public const uint NORMAL_PRIORITY_CLASS = 0x00000020;
		public const int SE_PRIVILEGE_ENABLED = 0x00000002;
		public const uint DBT_DEVNODES_CHANGED = 0x0007;		// From dbt.h
		public const int DWMNCRP_USEWINDOWSTYLE = 0;
		public const int DWMNCRP_DISABLED = 1;
		public const int DWMNCRP_ENABLED = 2;
		/// <summary>
		/// Each LAST value is the count of the values before it (0 to 2), so a valid value is less
		/// than LAST.
		/// </summary>
		public const int DWMNCRP_LAST = 3;
		public const int DWMFLIP3D_DEFAULT = 0;
		public const int DWMFLIP3D_EXCLUDEBELOW = 1;
		public const int DWMFLIP3D_EXCLUDEABOVE = 2;
		public const int DWMFLIP3D_LAST = 3;
		public const uint TBSTATE_HIDDEN = 0x08;
		public const uint TBSTATE_MARKED = 0x0080;
		/// <summary>
		/// These region results have the same numbers as ERROR, NULLREGION, SIMPLEREGION and
		/// COMPLEXREGION further down, so either set can be compared with the same return value.
		/// </summary>
		public const int GetWindowRgn_ERROR = 0;
		public const int GetWindowRgn_NULLREGION = 1;
		public const int GetWindowRgn_SIMPLEREGION = 2;
		public const int GetWindowRgn_COMPLEXREGION = 3;
		public const uint MUI_LANGUAGE_NAME = 0x8; // Use ISO language (culture) name convention
		public const uint SDDL_REVISION_1 = 1;
		public const uint PAGE_READWRITE = 0x04;
		public const uint CREATE_EVENT_MANUAL_RESET = 0x00000001;
		public const uint SYNCHRONIZE = 0x00100000;
		public const uint EVENT_MODIFY_STATE = 0x00000002;
		/// <summary>
		/// INFINITE is uint.MaxValue, the timeout that makes a wait never expire.
		/// </summary>
		public const uint INFINITE = 0xFFFFFFFF;
		public const uint STATUS_WAIT_0 = 0x00000000;
		/// <summary>
		/// 0 + 0 = 0. A multi-handle wait that returns WAIT_OBJECT_0 + n means handle n was
		/// signalled.
		/// </summary>
		public const uint WAIT_OBJECT_0 = (STATUS_WAIT_0 + 0);
		/// <summary>
		/// These are aliases, so FILE_MAP_WRITE is 0x2 and FILE_MAP_READ is 0x4 only while the
		/// SECTION values stay the same.
		/// </summary>
		public const uint FILE_MAP_WRITE = SECTION_MAP_WRITE;
		public const uint FILE_MAP_READ = SECTION_MAP_READ;
		public const uint ABS_AUTOHIDE = 0x0000001;
		public const uint ABS_ALWAYSONTOP_NOTWORKINWIN7 = 0x0000002;
		public const int TP_BUTTON = 1;
		public const int TS_MIN = 0;
		public const int TS_TRUE = 1;
		public const int TS_DRAW = 2;
		/// <summary>
		/// The LVIF values are distinct bits, so they can be ORed into a mask. They are listed out
		/// of numeric order: NORECOMPUTE 0x0800 comes before GROUPID 0x0100.
		/// </summary>
		public const uint LVIF_TEXT = 0x0001;
		public const uint LVIF_IMAGE = 0x0002;
		public const uint LVIF_PARAM = 0x0004;
		public const uint LVIF_STATE = 0x0008;
		public const uint LVIF_INDENT = 0x0010;
		public const uint LVIF_NORECOMPUTE = 0x0800;
		public const uint LVIF_GROUPID = 0x0100;
		public const uint LVIF_COLUMNS = 0x0200;
		public const int MAX_PATH = 260;
		/// <summary>
		/// 32767 is Int16.MaxValue, a character count for buffers far longer than MAX_PATH.
		/// </summary>
		public const int MAX_PATH_SPECIALUNICODE = (32767);
		public const int MAX_MODULE_NAME32 = 255;
		/// <summary>
		/// Header notification codes are negative and count downward from -300 to -399.
		/// </summary>
		public const int HDN_FIRST = (0 - 300);
		public const int HDN_LAST = (0 - 399);
		/// <summary>
		/// -300 - 21 = -321. A code read as uint from a notification header must be cast to int
		/// before it is compared with this value.
		/// </summary>
		public const int HDN_ITEMCHANGEDW = (HDN_FIRST - 21);
		public const int ERROR = 0;
		public const int NULLREGION = 1;
		public const int SIMPLEREGION = 2;
		public const int COMPLEXREGION = 3;
		/// <summary>
		/// RGN_ERROR is an alias of ERROR, so both are 0.
		/// </summary>
		public const int RGN_ERROR = ERROR;
		/// <summary>
		/// A Guid cannot be const, so this is static readonly and built once when the class
		/// initialises.
		/// </summary>
		public static readonly Guid FOLDERID_Libraries = new Guid("1B3EA5DC-B587-4786-B4EF-BD1DC332AEAE");
		/// <summary>
		/// These three fields are neither const nor readonly, so any code in the assembly can
		/// reassign them, and every reader sees the change.
		/// </summary>
		internal static IntPtr DefaultIconHandle1 = new IntPtr(0x00010027);
		internal static IntPtr DefaultIconHandle2 = new IntPtr(0x00010028);
		internal static IntPtr DefaultIconHandle3 = new IntPtr(0x00010029);
		public const uint BFFM_INITIALIZED = 1;     // https://msdn.microsoft.com/en-us/library/windows/desktop/bb775966(v=vs.85).aspx http://www.cplusplus.com/forum/windows/132182/
		public const uint BFFM_SELCHANGED = 2;
		public const uint BFFM_VALIDATEFAILEDA = 3;  // lParamex = (LPCSTR) szPath of the selected folder.
		public const uint BFFM_VALIDATEFAILEDW = 4;  // lParamex = (LPCWSTR) szPath of the selected folder.
		public const uint BFFM_IUNKNOWN = 5;  // IUnknown* punk of the interface.
		public const int  LOGON32_LOGON_INTERACTIVE = 2;
		public const int LOGON32_PROVIDER_DEFAULT = 0;
		/// <summary>
		/// GDIOBJECTS is 0 and USEROBJECTS is 1, so these cannot be ORed together; only one is
		/// passed per query. The PEAK values are 2 and 4.
		/// </summary>
		public const uint GR_GDIOBJECTS = (0);
		public const uint GR_USEROBJECTS = (1);
		public const uint GR_USEROBJECTS_PEAK = (0x0004);  // new mask GetGuiResources objects
		public const uint GR_GDIOBJECTS_PEAK = (0x0002);
		/// <summary>
		/// These cursor ids are ints. Where a resource name pointer is expected they have to be
		/// converted to IntPtr.
		/// </summary>
		public const int IDC_ARROW		     = 32512;
		public const int IDC_IBEAM		     = 32513;
		public const int IDC_WAIT		     = 32514;
		public const int IDC_CROSS		     = 32515;
		public const int IDC_UPARROW		 = 32516;
		public const int IDC_SIZE		     = 32640;
		public const int IDC_ICON		     = 32641;
		public const int IDC_SIZENWSE		 = 32642;
		public const int IDC_SIZENESW		 = 32643;
		public const int IDC_SIZEWE		     = 32644;
		public const int IDC_SIZENS		     = 32645;
		public const int IDC_SIZEALL		 = 32646;
		public const int IDC_NO		         = 32648;
		public const int IDC_HAND		     = 32649;
		public const int IDC_APPSTARTING	 = 32650;
		public const int IDC_HELP		     = 32651;
		/// <summary>
		/// The ushort type matches a 16-bit architecture field. UNKNOWN is ushort.MaxValue.
		/// </summary>
		public const ushort PROCESSOR_ARCHITECTURE_AMD64 = 9;
		public const ushort PROCESSOR_ARCHITECTURE_IA64 = 6;
		public const ushort PROCESSOR_ARCHITECTURE_INTEL = 0;
		public const ushort PROCESSOR_ARCHITECTURE_UNKNOWN = 0xffff;
		/// <summary>
		/// These negative values are sentinels for a column width, not pixel counts. -1 sizes the
		/// column to its content, and -2 also takes the header into account.
		/// </summary>
		public const int LVSCW_AUTOSIZE = -1;
		public const int LVSCW_AUTOSIZE_USEHEADER = -2;
		public const uint HDM_FIRST = 0x1200;
		/// <summary>
		/// HDM messages are offsets from 0x1200: +6 = 0x1206, +7 = 0x1207, +11 = 0x120B, +12 =
		/// 0x120C.
		/// </summary>
		public const uint HDM_HITTEST = (HDM_FIRST + 6);
		public const uint HDM_GETITEMRECT = (HDM_FIRST + 7);
		public const uint HDM_GETITEM = (HDM_FIRST + 11);
		public const uint HDM_SETITEM = (HDM_FIRST + 12);
		/// <summary>
		/// Each DWM_TNP value is a separate bit in a flags field, so only the members whose bits
		/// are set apply.
		/// </summary>
		public const int DWM_TNP_RECTDESTINATION = 0x00000001;
		public const int DWM_TNP_RECTSOURCE = 0x00000002;
		public const int DWM_TNP_OPACITY = 0x00000004;
		public const int DWM_TNP_VISIBLE = 0x00000008;
		public const int DWM_TNP_SOURCECLIENTAREAONLY = 0x00000010;
		public const int m_CmdFirst = 0x00008000;
		/// <summary>
		/// ULW_* and LWA_* share the numbers 1 and 2 for colour key and alpha, but are int and uint
		/// respectively.
		/// </summary>
		public const int ULW_COLORKEY = 1;
		public const int ULW_ALPHA = 2;
		public const int ULW_OPAQUE = 4;
		public const uint LWA_ALPHA = 0x00000002;
		public const uint LWA_COLORKEY = 0x00000001;
		/// <summary>
		/// AC_SRC_OVER and AC_SRC_ALPHA are bytes because they fill single-byte fields of a blend
		/// structure.
		/// </summary>
		public const byte AC_SRC_OVER = 0;
		public const byte AC_SRC_ALPHA = 1;
		/// <summary>
		/// This is an int, so it has to be wrapped in an IntPtr wherever a window handle is
		/// expected.
		/// </summary>
		public const int HWND_MESSAGE = -3;
		public const uint ICON_SMALL = 0;
		public const uint ICON_BIG = 1;
		public const uint ICON_SMALL2 = 2;
		/// <summary>
		/// GCL values are negative offsets into class data, not indexes from zero.
		/// </summary>
		public const int GCL_HICONSM = (-34);
		public const int GCL_HICON = (-14);
		#region FROM WINUSER.H
		// Thanks http://www.pinvoke.net/default.aspx/Enums.ASSOCIATIONLEVEL
		internal const uint AT_FILEEXTENSION = 0x00000000;
		/// <summary>
		/// These association type and level values are internal, so only this assembly can use
		/// them.
		/// </summary>
		internal const uint AT_URLPROTOCOL = 0x00000001;
		internal const uint AT_STARTMENUCLIENT = 0x00000002;
		internal const uint AT_MIMETYPE = 0x00000003;
		internal const uint AL_MACHINE = 0x00000000;
		internal const uint AL_EFFECTIVE = 0x00000001;
		internal const uint AL_USER = 0x00000002;
		public const int LC_ALL = 0;
		#endregion
		#region FROM (Windef) WinUser.h
		// Thanks http://www.pinvoke.net/default.aspx/Enums.LoadType
		internal const uint IMAGE_BITMAP       = 0;
		/// <summary>
		/// These image types are values, not bits, so exactly one is passed per load.
		/// </summary>
		internal const uint IMAGE_ICON         = 1;
		internal const uint IMAGE_CURSOR       = 0x00000002;
		internal const uint IMAGE_ENHMETAFILE  = 0x00000003;
		/// <summary>
		/// GWL offsets are negative and select which window value is read or written. GWL_USERDATA
		/// is -21.
		/// </summary>
		public const int GWL_WNDPROC = (-4);
		public const int GWL_HINSTANCE = (-6);
		public const int GWL_HWNDPARENT = (-8);
		public const int GWL_ID = (-12);
		public const int GWL_STYLE = (-16);
		public const int GWL_EXSTYLE = (-20);
		public const int GWL_USERDATA = (-21);
		/// <summary>
		/// GetAncestor modes, one value per call.
		/// </summary>
		public const uint GA_PARENT = 1;
		public const uint GA_ROOT = 2;
		public const uint GA_ROOTOWNER = 3;
		public const uint DLGC_WANTARROWS = 0x00000001;      /* Control wants arrow keys         */
		public const uint DLGC_WANTTAB = 0x00000002;         /* Control wants tab keys           */
		public const uint DLGC_WANTALLKEYS = 0x00000004;     /* Control wants all keys           */
		/// <summary>
		/// DLGC_WANTMESSAGE has the same bit (0x4) as DLGC_WANTALLKEYS, so a set bit matches both
		/// names.
		/// </summary>
		public const uint DLGC_WANTMESSAGE = 0x00000004;     /* Pass message to control          */
		public const uint DLGC_HASSETSEL = 0x00000008;       /* Understands EM_SETSEL message    */
		public const uint DLGC_DEFPUSHBUTTON = 0x00000010;   /* Default pushbutton               */
		public const uint DLGC_UNDEFPUSHBUTTON = 0x00000020; /* Non-default pushbutton           */
		public const uint DLGC_RADIOBUTTON = 0x00000040;     /* Radio button                     */
		public const uint DLGC_WANTCHARS = 0x00000080;       /* Want WM_CHAR messages            */
		public const uint DLGC_STATIC = 0x00000100;          /* Static item: don't include       */
		public const uint DLGC_BUTTON = 0x00002000;          /* Button item: can be checked      */
		/// <summary>
		/// Mouse key-state bits, which can appear together in one value, for example 0x0009 for
		/// left button with Control held.
		/// </summary>
		public const uint MK_LBUTTON = 0x0001;
		public const uint MK_RBUTTON = 0x0002;
		public const uint MK_SHIFT = 0x0004;
		public const uint MK_CONTROL = 0x0008;
		public const uint MK_MBUTTON = 0x0010;
		public const uint MK_XBUTTON1 = 0x0020;
		public const uint MK_XBUTTON2 = 0x0040;
		#endregion

		private const int DPI_AWARENESS_CONTEXT = 0;
		/// <summary>
		/// These context pseudo-handles are negative IntPtr values from -1 to -5, readonly because
		/// IntPtr cannot be const. DPI_AWARENESS_CONTEXT_UNAWARE equals INVALID_HANDLE_VALUE (-1),
		/// so the value alone does not say which is meant.
		/// </summary>
		public static readonly IntPtr DPI_AWARENESS_CONTEXT_UNAWARE = new IntPtr(-1);
		public static readonly IntPtr DPI_AWARENESS_CONTEXT_SYSTEM_AWARE = new IntPtr(-2);
		public static readonly IntPtr DPI_AWARENESS_CONTEXT_PER_MONITOR_AWARE = new IntPtr(-3);
		public static readonly IntPtr DPI_AWARENESS_CONTEXT_PER_MONITOR_AWARE_V2 = new IntPtr(-4);
		public static readonly IntPtr DPI_AWARENESS_CONTEXT_UNAWARE_GDISCALED = new IntPtr(-5);
	}
}
