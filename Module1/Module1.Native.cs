// The rest of Module1: the native types, start-up state and functions that Module1.cs names and
// that live in the module's native half or in Windows. Native C++ types are empty value types
// of the names the code uses; native functions are P/Invoke declarations without bodies.
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module1
{
    /// <summary>
    /// The native half of this module, which holds its own native helpers; it is not in this code.
    /// </summary>
    internal const string NativeModule = "Module1.Native.dll";

    // The native start-up code sets some of these; this piece only reads them.
#pragma warning disable CS0649
    internal static int Uninitialized;
    /// <summary>
    /// Statics start at 0 or false; any of these the native side never writes keeps that value, and
    /// code here reads them as they are, with no lock or ordering of its own.
    /// </summary>
    internal static int Initialized;
    internal static int AllDomainsCount;
    internal static bool Entered;
    internal static bool InitializedPerProcess;
    internal static bool InitializedNativeFromCCTOR;
    internal static bool deu;
    internal static bool InitializedNative;
    /// <summary>
    /// Progress declares no members, so these four fields can hold any int; they start at 0, which
    /// matches no named value, and ToString on one gives the bare number, e.g. "0".
    /// </summary>
    internal static CrtImplementationDetails.Progress dej;
    internal static CrtImplementationDetails.Progress dem;
    internal static CrtImplementationDetails.Progress des;
    internal static CrtImplementationDetails.Progress dev;
    /// <summary>
    /// The reason is unsigned 32-bit and starts at 0; the state field's enum, like Progress, has no
    /// members, so its value also prints as a number.
    /// </summary>
    internal static uint __scrt_native_dllmain_reason;
    internal static __scrt_native_startup_state __scrt_current_native_startup_state;
#pragma warning restore CS0649

    /// <summary>
    /// SetLastError = true makes the runtime save the thread's Win32 error right after the call for
    /// Marshal.GetLastWin32Error; another P/Invoke in between can replace it. With no
    /// CallingConvention set, the Windows default (StdCall) applies, unlike the Cdecl imports
    /// further down.
    /// </summary>
    [DllImport("kernel32.dll", SetLastError = true), SuppressUnmanagedCodeSecurity]
    internal static unsafe extern void* GetProcessHeap();

    /// <summary>
    /// Arguments go by position, as the Win32 HeapAlloc takes them: heap handle (such as
    /// GetProcessHeap's result), flags, byte count; the returned pointer is native memory the
    /// garbage collector neither tracks nor frees.
    /// </summary>
    [DllImport("kernel32.dll", SetLastError = true), SuppressUnmanagedCodeSecurity]
    internal static unsafe extern void* HeapAlloc(void* A_0, uint A_1, uint A_2);

    /// <summary>
    /// Returns an HRESULT as int: negative means failure, and a second call on an already
    /// initialised thread gives S_FALSE (1), which still counts as success and, like 0, needs its
    /// own CoUninitialize.
    /// </summary>
    [DllImport("ole32.dll"), SuppressUnmanagedCodeSecurity]
    internal static unsafe extern int CoInitializeEx(void* A_0, uint A_1);

    /// <summary>
    /// Nine arguments in Win32 order; COM accepts this call only before the process's security has
    /// been set, so a late or repeated call gives a negative HRESULT instead of changing settings.
    /// </summary>
    [DllImport("ole32.dll"), SuppressUnmanagedCodeSecurity]
    internal static unsafe extern int CoInitializeSecurity(void* A_0, int A_1, void* A_2, void* A_3, uint A_4, uint A_5, void* A_6, uint A_7, void* A_8);

    /// <summary>
    /// C# char is a 16-bit UTF-16 unit, so char* here and in the BSTR functions below matches
    /// Windows wide strings, not 8-bit text.
    /// </summary>
    [DllImport("ole32.dll"), SuppressUnmanagedCodeSecurity]
    internal static unsafe extern int CoSetProxyBlanket(int A_0, uint A_1, uint A_2, char* A_3, uint A_4, uint A_5, void* A_6, uint A_7);

    [DllImport("ole32.dll"), SuppressUnmanagedCodeSecurity]
    internal static extern void CoUninitialize();

    /// <summary>
    /// A string from SysAllocString is released with SysFreeString, not with the delete imports
    /// below.
    /// </summary>
    [DllImport("oleaut32.dll"), SuppressUnmanagedCodeSecurity]
    internal static unsafe extern char* SysAllocString(char* A_0);

    [DllImport("oleaut32.dll"), SuppressUnmanagedCodeSecurity]
    internal static extern void SysFreeString(uint A_0);

    /// <summary>
    /// GetAdaptersInfo returns its Win32 error code directly rather than through last-error; the
    /// uint it points to holds the buffer size in bytes and is raised to the needed size when the
    /// buffer is too small.
    /// </summary>
    [DllImport("iphlpapi.dll"), SuppressUnmanagedCodeSecurity]
    internal static unsafe extern uint GetAdaptersInfo(int A_0, uint* A_1);

    /// <summary>
    /// Cdecl means the caller pops the arguments, as the C runtime expects; memmove copies
    /// correctly even when the two ranges overlap and returns the destination pointer.
    /// </summary>
    [DllImport("vcruntime140.dll", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static unsafe extern void* memmove(void* A_0, void* A_1, uint A_2);

    [DllImport("vcruntime140.dll", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static unsafe extern void** __current_exception();

    [DllImport("vcruntime140.dll", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static unsafe extern void** __current_exception_context();

    /// <summary>
    /// terminate ends the process abnormally and does not come back to its caller, so nothing after
    /// a call to it runs.
    /// </summary>
    [DllImport("ucrtbase.dll", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern void terminate();

    /// <summary>
    /// _cexit runs the C runtime's exit-time work, such as atexit functions, yet leaves the process
    /// running, so the caller keeps control afterwards.
    /// </summary>
    [DllImport("ucrtbase.dll", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern void _cexit();

    [DllImport("msvcp140.dll", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern void _Close_dir(uint A_0);

    [DllImport("msvcp140.dll", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern void __std_system_error_deallocate_message(int A_0);

    /// <summary>
    /// The @ lets the keyword new serve as a method name; with no EntryPoint given, the export
    /// looked up is the name itself, new, in the DLL named by NativeModule.
    /// </summary>
    [DllImport(NativeModule, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static unsafe extern void* @new(uint A_0);

    [DllImport(NativeModule, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static unsafe extern void* _Allocate_manually_vector_aligned(uint A_0);

    /// <summary>
    /// Three delete overloads share one export name, since no EntryPoint sets them apart; C# picks
    /// the overload from the argument types, and whichever it picks, the call reaches the export
    /// called delete.
    /// </summary>
    [DllImport(NativeModule, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static unsafe extern void delete(void* A_0);

    [DllImport(NativeModule, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static unsafe extern void delete(void* A_0, uint A_1);

    [DllImport(NativeModule, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern void delete(uint A_0, uint A_1);

    [DllImport(NativeModule, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern void _Throw_bad_array_new_length();

    [DllImport(NativeModule, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern void _Xran();

    [DllImport(NativeModule, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static unsafe extern char* allocate(std.bt* A_0, uint A_1);

    [DllImport(NativeModule, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern void dhk(uint A_0);

    [DllImport(NativeModule, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static unsafe extern void dji(std.et* A_0);

    [DllImport(NativeModule, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static unsafe extern void djj(std.eu* A_0);

    [DllImport(NativeModule, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern void djo(uint A_0);

    /// <summary>
    /// efq's return type is the pointer type efw takes first, so its result can be passed straight
    /// on; C# sees only an opaque pointer.
    /// </summary>
    [DllImport(NativeModule, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static unsafe extern CGenericNotificationManager* efq();

    [DllImport(NativeModule, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static unsafe extern void efw(CGenericNotificationManager* A_0, uint* A_1);

    [DllImport(NativeModule, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern void _Decref(uint A_0);

    [DllImport(NativeModule, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static unsafe extern void fmz(std.wd* A_0);

    [DllImport(NativeModule, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static unsafe extern void fnc(std.we* A_0);

    [DllImport(NativeModule, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static unsafe extern void fqk(std.xi* A_0);

    /// <summary>
    /// fqn, fye and fyf each come twice, taking a typed pointer or a uint; an argument of pointer
    /// type selects the first form, an unsigned integer the second.
    /// </summary>
    [DllImport(NativeModule, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static unsafe extern void fqn(std.xn* A_0);

    [DllImport(NativeModule, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern void fqn(uint A_0);

    [DllImport(NativeModule, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static unsafe extern void fqo(std.xp* A_0);

    [DllImport(NativeModule, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static unsafe extern void fqp(std.vk* A_0);

    /// <summary>
    /// _Erase_head, _Emplace_reallocate and _Construct_in_place are overloaded on pointer types
    /// alone, and C# has no implicit conversion between pointer types, so passing the wrong one
    /// fails at compile time.
    /// </summary>
    [DllImport(NativeModule, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static unsafe extern void _Erase_head(std.xr* A_0, std.xt* A_1);

    [DllImport(NativeModule, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static unsafe extern void _Erase_head(std.xw* A_0, std.xx* A_1);

    [DllImport(NativeModule, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern void Release(uint A_0);

    [DllImport(NativeModule, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static unsafe extern void fxe(WindowsAccessGateway* A_0, uint A_1);

    [DllImport(NativeModule, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static unsafe extern void fya(std.ep* A_0);

    [DllImport(NativeModule, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static unsafe extern void fye(std.zj* A_0);

    [DllImport(NativeModule, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern void fye(uint A_0);

    [DllImport(NativeModule, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static unsafe extern void fyf(std.zk* A_0);

    [DllImport(NativeModule, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern void fyf(uint A_0);

    [DllImport(NativeModule, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static unsafe extern void fyi(std.zg* A_0);

    [DllImport(NativeModule, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static unsafe extern void _Emplace_reallocate(std.zg* A_0, uint A_1, _WINDOWS_ACCESS_GATEWAY_DLL_INFO* A_2);

    [DllImport(NativeModule, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static unsafe extern void _Free_non_head(std.za* A_0, int A_1);

    [DllImport(NativeModule, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static unsafe extern void _Construct_in_place(int A_0, _WINDOWS_ACCESS_GATEWAY_DLL_INFO* A_1);

    [DllImport(NativeModule, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static unsafe extern void _Emplace_reallocate(std.et* A_0, uint A_1, VersionRule* A_2);

    [DllImport(NativeModule, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static unsafe extern void _Construct_in_place(int A_0, VersionRule* A_1);

    /// <summary>
    /// U1 marshals the result as one byte, matching a C++ bool; the default four-byte BOOL
    /// marshalling would also read three bytes beyond it.
    /// </summary>
    [DllImport(NativeModule, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool HasPerProcess();

    [DllImport(NativeModule, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool HasNative();

    /// <summary>
    /// Both take and return nothing, so their effect shows only through native state.
    /// </summary>
    [DllImport(NativeModule, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern void InitializeDefaultDomain();

    [DllImport(NativeModule, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern void UninitializeDefaultDomain();

    /// <summary>
    /// With no CharSet, the string goes out as ANSI: the runtime makes a null-terminated copy in
    /// the system code page, replacing characters it cannot map, and frees it after the call, so
    /// native code must not keep that pointer.
    /// </summary>
    [DllImport(NativeModule, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static unsafe extern void gdp(zw* A_0, string A_1);

    [DllImport(NativeModule, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern void gem(uint A_0);

    [DllImport(NativeModule, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static unsafe extern void gey(std.bn* A_0);

    /// <summary>
    /// Pointers to these empty structs can be held and passed back but not read; sizeof of an empty
    /// struct is 1, so adding 1 to such a pointer moves it one byte.
    /// </summary>
    [DllImport(NativeModule, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static unsafe extern std._Generic_error_category* generic_category();

    [DllImport(NativeModule, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static unsafe extern std._System_error_category* system_category();

    [DllImport(NativeModule, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern int _Winerror_map(int A_0);

    /// <summary>
    /// Takes 8-bit text (sbyte*) and returns 16-bit units (char*), so a narrow string goes in and a
    /// wide one comes out.
    /// </summary>
    [DllImport(NativeModule, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static unsafe extern char* ConvertStringToBSTR(sbyte* A_0);

    [DllImport(NativeModule, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern void _com_issue_error(int A_0);

    [DllImport(NativeModule, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern void _exit_callback();

    [DllImport(NativeModule, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern void _app_exit_callback();
}

/// <summary>
/// These are structs, not classes, because C# allows pointers only to unmanaged value types, and
/// the imports above take and return pointers to them.
/// </summary>
[NativeCppClass]
internal struct AccessGatewayPrompt
{
}

[NativeCppClass]
internal struct AnalyticsProperty
{
}

[NativeCppClass]
internal struct COMHelper
{
}

[NativeCppClass]
internal struct EHExceptionRecord
{
}

[NativeCppClass]
internal struct IWbemServices
{
}

[NativeCppClass]
internal struct NetworkInfo
{
}

[NativeCppClass]
internal struct NetworkInfoHelper
{
}

[NativeCppClass]
internal struct RemoveLANRAVEXFileHelper
{
}

[NativeCppClass]
internal struct VersionRule
{
}

[NativeCppClass]
internal struct WindowsAccessGateway
{
}

[NativeCppClass]
internal struct _EXCEPTION_POINTERS
{
}

/// <summary>
/// _GUID is its own type, unrelated to System.Guid, so a System.Guid* converts to _GUID* only with
/// an explicit cast.
/// </summary>
[NativeCppClass]
internal struct _GUID
{
}

[NativeCppClass]
internal struct _WINDOWS_ACCESS_GATEWAY_DLL_INFO
{
}

[NativeCppClass]
internal struct type_info
{
}

[NativeCppClass]
internal struct zw
{
}

/// <summary>
/// Nested C++ types keep their nesting, so C# names this one _bstr_t.Data_t; the nested struct adds
/// no field to _bstr_t.
/// </summary>
[NativeCppClass]
internal struct _bstr_t
{
    [NativeCppClass]
    internal struct Data_t
    {
    }
}

/// <summary>
/// As with _bstr_t, the nested type is reached as CGenericNotificationManager.ScopeToaster.
/// </summary>
[NativeCppClass]
internal struct CGenericNotificationManager
{
    [NativeCppClass]
    internal struct ScopeToaster
    {
    }
}

/// <summary>
/// With no members, any int can be cast to this enum, and Enum.IsDefined is false for every value.
/// </summary>
internal enum __scrt_native_startup_state
{
}

namespace std
{
    /// <summary>
    /// Declared in namespace std so Module1's signatures write std.bt, std.et and so on, qualified
    /// the way C++ qualifies them.
    /// </summary>
    [NativeCppClass]
    internal struct _Container_base0
    {
    }

    /// <summary>
    /// generic_category and system_category return pointers to these two category types.
    /// </summary>
    [NativeCppClass]
    internal struct _Generic_error_category
    {
    }

    [NativeCppClass]
    internal struct _Ref_count_base
    {
    }

    [NativeCppClass]
    internal struct _System_error_category
    {
    }

    [NativeCppClass]
    internal struct _System_error_message
    {
    }

    [NativeCppClass]
    internal struct bf
    {
    }

    [NativeCppClass]
    internal struct bg
    {
    }

    [NativeCppClass]
    internal struct bn
    {
    }

    [NativeCppClass]
    internal struct bt
    {
    }

    [NativeCppClass]
    internal struct cc
    {
    }

    [NativeCppClass]
    internal struct ep
    {
    }

    [NativeCppClass]
    internal struct error_category
    {
    }

    [NativeCppClass]
    internal struct error_code
    {
    }

    [NativeCppClass]
    internal struct error_condition
    {
    }

    [NativeCppClass]
    internal struct et
    {
    }

    [NativeCppClass]
    internal struct eu
    {
    }

    [NativeCppClass]
    internal struct gq
    {
    }

    [NativeCppClass]
    internal struct vk
    {
    }

    [NativeCppClass]
    internal struct vl
    {
    }

    [NativeCppClass]
    internal struct vn
    {
    }

    [NativeCppClass]
    internal struct vu
    {
    }

    [NativeCppClass]
    internal struct vv
    {
    }

    [NativeCppClass]
    internal struct vw
    {
    }

    [NativeCppClass]
    internal struct wd
    {
    }

    [NativeCppClass]
    internal struct we
    {
    }

    [NativeCppClass]
    internal struct wf
    {
    }

    [NativeCppClass]
    internal struct wi
    {
    }

    [NativeCppClass]
    internal struct wj
    {
    }

    [NativeCppClass]
    internal struct wk
    {
    }

    [NativeCppClass]
    internal struct wo
    {
    }

    [NativeCppClass]
    internal struct wp
    {
    }

    [NativeCppClass]
    internal struct xd
    {
    }

    [NativeCppClass]
    internal struct xe
    {
    }

    [NativeCppClass]
    internal struct xh
    {
    }

    [NativeCppClass]
    internal struct xi
    {
    }

    [NativeCppClass]
    internal struct xl
    {
    }

    [NativeCppClass]
    internal struct xm
    {
    }

    [NativeCppClass]
    internal struct xn
    {
    }

    [NativeCppClass]
    internal struct xo
    {
    }

    [NativeCppClass]
    internal struct xp
    {
    }

    [NativeCppClass]
    internal struct xq
    {
    }

    [NativeCppClass]
    internal struct xr
    {
    }

    [NativeCppClass]
    internal struct xs
    {
    }

    [NativeCppClass]
    internal struct xt
    {
    }

    [NativeCppClass]
    internal struct xu
    {
    }

    [NativeCppClass]
    internal struct xv
    {
    }

    [NativeCppClass]
    internal struct xw
    {
    }

    [NativeCppClass]
    internal struct xx
    {
    }

    [NativeCppClass]
    internal struct xy
    {
    }

    [NativeCppClass]
    internal struct ya
    {
    }

    [NativeCppClass]
    internal struct yb
    {
    }

    [NativeCppClass]
    internal struct yc
    {
    }

    [NativeCppClass]
    internal struct yg
    {
    }

    [NativeCppClass]
    internal struct yj
    {
    }

    [NativeCppClass]
    internal struct yk
    {
    }

    [NativeCppClass]
    internal struct yl
    {
    }

    [NativeCppClass]
    internal struct ym
    {
    }

    [NativeCppClass]
    internal struct yn
    {
    }

    [NativeCppClass]
    internal struct yo
    {
    }

    [NativeCppClass]
    internal struct yy
    {
    }

    [NativeCppClass]
    internal struct yz
    {
    }

    [NativeCppClass]
    internal struct za
    {
    }

    [NativeCppClass]
    internal struct zc
    {
    }

    [NativeCppClass]
    internal struct zd
    {
    }

    [NativeCppClass]
    internal struct zg
    {
    }

    [NativeCppClass]
    internal struct zi
    {
    }

    [NativeCppClass]
    internal struct zj
    {
    }

    [NativeCppClass]
    internal struct zk
    {
    }

    [NativeCppClass]
    internal struct zl
    {
    }

    [NativeCppClass]
    internal struct zm
    {
    }

    [NativeCppClass]
    internal struct zn
    {
    }

    [NativeCppClass]
    internal struct zo
    {
    }

    [NativeCppClass]
    internal struct zq
    {
    }

    [NativeCppClass]
    internal struct zr
    {
    }

    /// <summary>
    /// errc and memory_order, like the other memberless enums here, accept any int value.
    /// </summary>
    internal enum errc
    {
    }

    internal enum memory_order
    {
    }
}

namespace std.chrono
{
    [NativeCppClass]
    internal struct wg
    {
    }

    [NativeCppClass]
    internal struct wh
    {
    }
}

namespace std.experimental.filesystem.v1
{
    /// <summary>
    /// The nested namespace gives the full name std.experimental.filesystem.v1.path, following
    /// C++'s namespace nesting.
    /// </summary>
    [NativeCppClass]
    internal struct path
    {
    }
}

namespace CrtImplementationDetails
{
    /// <summary>
    /// Both constructors pass straight to Exception, so Message and InnerException are all it
    /// holds.
    /// </summary>
    internal class ModuleLoadException : Exception
    {
        public ModuleLoadException(string message) : base(message)
        {
        }

        public ModuleLoadException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// Besides the inner exception it keeps a second, nested exception in NestedException, so two
    /// failures can travel in one throw.
    /// </summary>
    internal class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
        /// <summary>
        /// The base gets message and inner exception; nestedException goes only to the property,
        /// which has no setter, and is stored even when null.
        /// </summary>
        public ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException) : base(message, innerException)
        {
            NestedException = nestedException;
        }

        public Exception NestedException { get; }
    }

    /// <summary>
    /// Runs the handlers added to it when the domain unloads or the process exits.
    /// </summary>
    internal class ModuleUninitializer
    {
        /// <summary>
        /// The static initializer builds the single instance when the type is first used, and the
        /// constructor hooks both events then, so handlers added later need no further setup.
        /// </summary>
        internal static ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer();

        private EventHandler handlers;

        /// <summary>
        /// One method serves both events; handlers is never cleared, so each event that fires in
        /// this domain runs the whole list again.
        /// </summary>
        private ModuleUninitializer()
        {
            AppDomain.CurrentDomain.DomainUnload += SingletonDomainUnload;
            AppDomain.CurrentDomain.ProcessExit += SingletonDomainUnload;
        }

        internal void AddHandler(EventHandler handler)
        {
            // The lock serializes additions, since += on a delegate field reads, combines and
            // writes back, and two unlocked adds could lose one.
            lock (this)
            {
                // Delegate combining keeps order, so handlers run in the order they were added.
                handlers += handler;
            }
        }

        private void SingletonDomainUnload(object source, EventArgs arguments)
        {
            // The ?. reads the field once and does nothing when no handler was added; a handler
            // that throws stops the ones after it.
            handlers?.Invoke(source, arguments);
        }
    }

    [NativeCppClass]
    internal struct LanguageSupport
    {
    }

    /// <summary>
    /// The four Progress fields of Module1 therefore carry bare integers rather than named states.
    /// </summary>
    internal enum Progress
    {
    }
}

namespace c
{
    /// <summary>
    /// The lowercase namespace c holds one empty struct, written c.__clr_placement_new_t.
    /// </summary>
    [NativeCppClass]
    internal struct __clr_placement_new_t
    {
    }
}
