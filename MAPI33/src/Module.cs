/*
 * Declares the native entry points this library calls, covering MAPI sessions, memory, RTF, TNEF,
 * structured storage, security and profile APIs, and holds static helpers that turn native MAPI
 * structures into managed wrapper objects. The epw overloads read raw unmanaged memory at fixed
 * byte offsets and pick a managed wrapper by a leading type or tag field. They call each other for
 * nested data, so a row set or address list becomes Value objects built through the _SPropValue
 * overload. A second group manages unmanaged callback stubs: DispatchCallback fills a stub's
 * function slots, and epq and epr keep a reference count at byte offset 136. When that count
 * reaches zero, eog frees the GCHandle at offset 132 and delete releases the stub. eof, eps and
 * epc give _HANDLEless values copy, assign and release behaviour over a GCHandle kept in their
 * first four bytes, and epn turns a nonzero error code into a thrown MAPI33Exception.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

/// <summary>
/// Declared unsafe because most members take or dereferences raw pointers; every member is static.
/// </summary>
internal unsafe class Module
{
    /// <summary>
    /// Entry point exported by the mapi33 native library. P/Invoke marshals the Delegate argument
    /// as an unmanaged function pointer, so the delegate must stay reachable for as long as native
    /// code may call through the stub. The managed DispatchCallback further down takes a raw
    /// function pointer instead.
    /// </summary>
    [DllImportAttribute("mapi33", EntryPoint = "DispatchCallback")]
    public static extern void DispatchCallbackStub(global::__MAPI33__INTERNALS__.CallbackUnmanagedStub* stub, int vmtPos, System.Delegate callback);
    /// <summary>
    /// Uses stdcall and records the Win32 last error, so it can be read with
    /// Marshal.GetLastWin32Error after the call. The two string parameters use the default ANSI
    /// marshalling because no CharSet is given. The int result is the MAPI result code, and on
    /// success the new session pointer is written through lppSession.
    /// </summary>
    [DllImportAttribute("MAPI32.DLL", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, EntryPoint = "MAPILogonEx", SetLastError = true)]
    public static extern int MAPILogonEx(uint ulUIParam, string lpszProfileName, string lpszPassword, uint flFlags, global::__MAPI33__INTERNALS__.IMAPISession** lppSession);
    /// <summary>
    /// The declarations from here on carry no DllImport. Their MethodImpl flags mark them as
    /// unmanaged with the signature kept as is, and SuppressUnmanagedCodeSecurity skips the
    /// per-call security stack walk. MAPIAllocateMore links the new block to the parent buffer p1,
    /// so MAPIFreeBuffer on that parent releases both.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern int MAPIAllocateMore(uint p0, void* p1, void** p2);
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void CoTaskMemFree(void* p0);
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern uint MAPIFreeBuffer(void* p0);
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void FreePadrlist(global::__MAPI33__INTERNALS__._ADRLIST* p0);
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern int MAPIAllocateBuffer(uint p0, void** p1);
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void FreeProws(global::__MAPI33__INTERNALS__._SRowSet* p0);
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern int memcmp(void* p0, void* p1, uint p2);
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void* @new(uint p0);
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void delete(void* p0);
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern global::__MAPI33__INTERNALS__.IUnknown* FixVMT(global::__MAPI33__INTERNALS__.IUnknown* p0, uint p1);
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern int RTFSync(global::__MAPI33__INTERNALS__.IMessage* p0, uint p1, int* p2);
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern int RTFSyncCpid(global::__MAPI33__INTERNALS__.IMessage* p0, uint p1, int* p2, uint p3);
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern int WrapCompressedRTFStream(global::__MAPI33__INTERNALS__.IStream* p0, uint p1, global::__MAPI33__INTERNALS__.IStream** p2);
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern int HrAppendTextToCompressedRTF(global::__MAPI33__INTERNALS__.IMessage* p0, sbyte* p1, uint p2, uint p3, uint p4);
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern int ScUpdateRTFAux(global::__MAPI33__INTERNALS__.IMessage* p0, int* p1);
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern int ScUpdateRTFAuxCpid(global::__MAPI33__INTERNALS__.IMessage* p0, int* p1, uint p2);
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern uint WinCpidFromCpid(uint p0);
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern uint CharsetFromCpid(uint p0);
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern uint CpidFromCharset(uint p0);
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern uint FontIDFromCharset(uint p0);
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern sbyte* SzDefFontFmtFromCpid(uint p0);
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern int StgCreateDocfile(ushort* p0, uint p1, uint p2, global::__MAPI33__INTERNALS__.IStorage** p3);
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern int StgOpenStorage(ushort* p0, global::__MAPI33__INTERNALS__.IStorage* p1, uint p2, ushort** p3, uint p4, global::__MAPI33__INTERNALS__.IStorage** p5);
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern int HrIStorageFromStream(global::__MAPI33__INTERNALS__.IUnknown* p0, global::__MAPI33__INTERNALS__._GUID* p1, uint p2, global::__MAPI33__INTERNALS__.IStorage** p3);
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern global::__MAPI33__INTERNALS__.IMalloc* MAPIGetDefaultMalloc();
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern int OpenIMsgSession(global::__MAPI33__INTERNALS__.IMalloc* p0, uint p1, void** p2);
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void CloseIMsgSession(void* p0);
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern int WriteClassStg(global::__MAPI33__INTERNALS__.IStorage* p0, global::__MAPI33__INTERNALS__._GUID* p1);
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern int ReadClassStg(global::__MAPI33__INTERNALS__.IStorage* p0, global::__MAPI33__INTERNALS__._GUID* p1);
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern int CreateStreamOnHGlobal(void* p0, int p1, global::__MAPI33__INTERNALS__.IStream** p2);
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern int OpenTnefStream(void* p0, global::__MAPI33__INTERNALS__.IStream* p1, ushort* p2, uint p3, global::__MAPI33__INTERNALS__.IMessage* p4, ushort p5, global::__MAPI33__INTERNALS__.ITnef** p6);
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern int OpenTnefStreamEx(void* p0, global::__MAPI33__INTERNALS__.IStream* p1, ushort* p2, uint p3, global::__MAPI33__INTERNALS__.IMessage* p4, ushort p5, global::__MAPI33__INTERNALS__.IAddrBook* p6, global::__MAPI33__INTERNALS__.ITnef** p7);
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern int GetTnefStreamCodepage(global::__MAPI33__INTERNALS__.IStream* p0, uint* p1, uint* p2);
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern uint strlen(sbyte* p0);
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern uint NetApiBufferFree(void* p0);
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern uint NetGetDCName(ushort* p0, ushort* p1, byte** p2);
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern uint NetGetAnyDCName(ushort* p0, ushort* p1, byte** p2);
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern int HrValidateIPMSubtree(global::__MAPI33__INTERNALS__.IMsgStore* p0, uint p1, uint* p2, global::__MAPI33__INTERNALS__._SPropValue** p3, global::__MAPI33__INTERNALS__._MAPIERROR** p4);
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern int FreeLibrary(global::__MAPI33__INTERNALS__.HINSTANCE__* p0);
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern uint GetLastError();
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern global::__MAPI33__INTERNALS__.HINSTANCE__* LoadLibraryW(ushort* p0);
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern global::__MAPI33__INTERNALS__.HINSTANCE__* GetModuleHandleW(ushort* p0);
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern int WritePrivateProfileStringW(ushort* p0, ushort* p1, ushort* p2, ushort* p3);
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern uint GetPrivateProfileStringW(ushort* p0, ushort* p1, ushort* p2, ushort* p3, uint p4, ushort* p5);
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void* FreeSid(void* p0);
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern int EqualSid(void* p0, void* p1);
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern int AllocateAndInitializeSid(global::__MAPI33__INTERNALS__._SID_IDENTIFIER_AUTHORITY* p0, byte p1, uint p2, uint p3, uint p4, uint p5, uint p6, uint p7, uint p8, uint p9, void** p10);
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern int GetTokenInformation(void* p0, int p1, void* p2, uint p3, uint* p4);
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void* GetCurrentProcess();
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern int OpenProcessToken(void* p0, uint p1, void** p2);
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern int CloseHandle(void* p0);
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void* LocalFree(void* p0);
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void* GetCurrentThread();
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern int OpenThreadToken(void* p0, uint p1, int p2, void** p3);
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void* LocalAlloc(uint p0, uint p1);
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern int DuplicateToken(void* p0, int p1, void** p2);
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern int LogonUserW(ushort* p0, ushort* p1, ushort* p2, uint p3, uint p4, void** p5);
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern int MAPIInitialize(void* p0);
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void MAPIUninitialize();
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern int MAPIAdminProfiles(uint p0, global::__MAPI33__INTERNALS__.IProfAdmin** p1);
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern int HIERARCHY_SYNCHRONIZER_QueryInterface(global::__MAPI33__INTERNALS__.IUnknown* p0, global::__MAPI33__INTERNALS__._GUID* p1, void** p2);
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern int CONTENTS_SYNCHRONIZER_QueryInterface(global::__MAPI33__INTERNALS__.IUnknown* p0, global::__MAPI33__INTERNALS__._GUID* p1, void** p2);
    /// <summary>
    /// Gives n its own new GCHandle to the object that r's handle refers to, so n and r can later
    /// be released independently with epc. The int in n is overwritten, so n is expected to hold no
    /// live handle. GCHandle.Alloc makes a normal handle, which keeps the target alive until that
    /// handle is freed. Example: if r holds handle H1 for object X, n receives a fresh handle H2
    /// that also refers to X. Returns n.
    /// </summary>
    [SpecialName()]
    public static global::__MAPI33__INTERNALS__._HANDLEless* eof(global::__MAPI33__INTERNALS__._HANDLEless* n, global::__MAPI33__INTERNALS__._HANDLEless* r)
    {
        *(int*) n = ((global::System.IntPtr) System.Runtime.InteropServices.GCHandle.Alloc(((global::System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(int*) r)).Target)).ToInt32();
        return n;
    }
    /// <summary>
    /// Releases the GCHandle whose value sits in the int at byte offset 132 of a callback stub,
    /// then zeroes that int.
    /// </summary>
    public static void eog(global::__MAPI33__INTERNALS__.CallbackUnmanagedStub* n)
    {
        int* handle = (int*)((nint) n + 132);
        ((System.Runtime.InteropServices.GCHandle)new global::System.IntPtr(*handle)).Free();
        *handle = 0;
    }
    /// <summary>
    /// Reuses eog, relying on this stub type keeping its GCHandle at the same byte offset 132 as
    /// CallbackUnmanagedStub.
    /// </summary>
    public static void eoj(global::__MAPI33__INTERNALS__.ExchangeImportContentsChangesUnmanagedStub* n)
    {
        global::Module.eog((global::__MAPI33__INTERNALS__.CallbackUnmanagedStub*) n);
    }
    /// <summary>
    /// Counterpart of eof: frees the GCHandle stored in the first four bytes of a _HANDLEless and
    /// zeroes those bytes.
    /// </summary>
    public static void epc(global::__MAPI33__INTERNALS__._HANDLEless* n)
    {
        ((System.Runtime.InteropServices.GCHandle)new global::System.IntPtr(*(int*) n)).Free();
        *(int*) n = 0;
    }
    /// <summary>
    /// Any nonzero code throws, since it is compared as an unsigned value, so a positive warning
    /// code is raised just like a negative failure. Zero returns quietly. message and targetsite go
    /// into the exception unchanged, and the other constructor arguments are null.
    /// </summary>
    public static void epn(MAPI33.Error hr, string message, string targetsite)
    {
        if (((uint) hr) != 0)
            throw new MAPI33.Helpers.MAPI33Exception(hr, null, message, targetsite, null);
    }
    /// <summary>
    /// Writes a raw function pointer into slot vmtPos of the stub's function table. The table
    /// starts four bytes into the stub, with slots four bytes apart, so vmtPos 0 writes at offset 4
    /// and vmtPos 3 writes at 4 + 3 × 4 = 16.
    /// </summary>
    public static void DispatchCallback(global::__MAPI33__INTERNALS__.CallbackUnmanagedStub* stub, int vmtPos, void* callback) => (*(global::__MAPI33__INTERNALS__.IUnknown**) ((nint) stub + (nint) (vmtPos * 4) + 4)) = (global::__MAPI33__INTERNALS__.IUnknown*) callback;
    /// <summary>
    /// Increments the count at byte offset 136 of the stub and returns the new value; a count of 1
    /// becomes 2 and 2 is returned.
    /// </summary>
    public static uint epq(global::__MAPI33__INTERNALS__.CallbackUnmanagedStub* n)
    {
        int* count = (int*) ((nint) n + 136);
        return (uint) ++*count;
    }
    /// <summary>
    /// Decrements the same count and returns the new value while it is nonzero; 3 becomes 2 and 2
    /// is returned. When the count reaches zero, the stub's GCHandle is freed, its memory is
    /// deleted and 0 is returned, so the stub pointer must not be used after a zero result.
    /// </summary>
    public static uint epr(global::__MAPI33__INTERNALS__.CallbackUnmanagedStub* n)
    {
        int* count = (int*) ((nint) n + 136);
        int remaining = --*count;
        if (remaining != 0)
            return (uint) remaining;
        // The handle has to be freed first, because eog reads it from the stub memory that delete
        // then releases.
        global::Module.eog(n);
        global::Module.delete((void*) n);
        return 0;
    }
    /// <summary>
    /// Points n's existing GCHandle at the object that r's handle refers to and leaves both handle
    /// values as they were. Unlike eof, no new handle is allocated; only the target reference
    /// moves. Returns n.
    /// </summary>
    public static global::__MAPI33__INTERNALS__._HANDLEless* eps(global::__MAPI33__INTERNALS__._HANDLEless* n, global::__MAPI33__INTERNALS__._HANDLEless* r)
    {
        object target = ((global::System.Runtime.InteropServices.GCHandle)new global::System.IntPtr(*(int*) r)).Target;
        global::System.Runtime.InteropServices.GCHandle handle = (global::System.Runtime.InteropServices.GCHandle)new global::System.IntPtr(*(int*) n);
        handle.Target = target;
        return n;
    }
    /// <summary>
    /// Builds a System.Guid from the 16 raw bytes: a 4-byte field, then two 2-byte fields read in
    /// machine byte order, then eight single bytes in memory order. A null pointer gives Guid.Empty
    /// instead of throwing.
    /// </summary>
    public static global::System.Guid ept(global::__MAPI33__INTERNALS__._GUID* guid)
    {
        if (guid == null)
            return global::System.Guid.Empty;
        byte* bytes = (byte*) guid;
        return new global::System.Guid(*(uint*) bytes, *(ushort*) (bytes + 4), *(ushort*) (bytes + 6), bytes[8], bytes[9], bytes[10], bytes[11], bytes[12], bytes[13], bytes[14], bytes[15]);
    }
    /// <summary>
    /// Returns 0 when all 16 bytes match and 1 otherwise, so a nonzero result means the GUIDs
    /// differ. Neither pointer is checked for null, so both must point at valid GUIDs.
    /// </summary>
    public static int epv(global::__MAPI33__INTERNALS__._GUID* guidOne, global::__MAPI33__INTERNALS__._GUID* guidOther)
    {
        if (!(global::Module.memcmp((void*) guidOne, (void*) guidOther, 16) == 0))
            return 1;
        return 0;
    }
    /// <summary>
    /// Picks the rule action wrapper from the action type in the first four bytes, from 1 for Move
    /// up to 11 for MarkAsRead. A null pointer, or a type outside 1 to 11, gives null rather than
    /// an exception.
    /// </summary>
    public static global::MAPI33.MapiRuleActions.Action epw(global::__MAPI33__INTERNALS__._action* Action)
    {
        if (Action != null)
        {
            switch (*(int*) Action)
            {
                case 1:
                    {
                        return new global::MAPI33.MapiRuleActions.Move(Action);
                    }

                case 2:
                    {
                        return new global::MAPI33.MapiRuleActions.Copy(Action);
                    }

                case 3:
                    {
                        return new global::MAPI33.MapiRuleActions.Reply(Action);
                    }

                case 4:
                    {
                        return new global::MAPI33.MapiRuleActions.OofReply(Action);
                    }

                case 5:
                    {
                        return new global::MAPI33.MapiRuleActions.DeferAction(Action);
                    }

                case 6:
                    {
                        return new global::MAPI33.MapiRuleActions.Bounce(Action);
                    }

                case 7:
                    {
                        return new global::MAPI33.MapiRuleActions.Forward(Action);
                    }

                case 8:
                    {
                        return new global::MAPI33.MapiRuleActions.Delegate(Action);
                    }

                case 9:
                    {
                        return new global::MAPI33.MapiRuleActions.Tag(Action);
                    }

                case 10:
                    {
                        return new global::MAPI33.MapiRuleActions.Delete(Action);
                    }

                case 11:
                    {
                        return new global::MAPI33.MapiRuleActions.MarkAsRead(Action);
                    }
            }
        }

        return null;
    }
    /// <summary>
    /// Reads the action count from byte offset 4 and the pointer to the action array from offset 8,
    /// then converts each action through the overload above. Null gives null.
    /// </summary>
    public static global::MAPI33.MapiRuleActions.Actions epw(global::__MAPI33__INTERNALS__._actions* Actions)
    {
        if (Actions == null)
            return null;
        global::MAPI33.MapiRuleActions.Actions result = new global::MAPI33.MapiRuleActions.Actions((uint) *(int*) ((nint) Actions + 4));
        int i;
        // The loop is bounded by result.Action.Length, and the array pointer is read only when
        // that length is above zero.
        if (0 < result.Action.Length)
        {
            byte* lpAction = *(byte**) ((nint) Actions + 8);
            i = 0;
            do
            {
                // Actions are 48 bytes apart, so action 2 starts at byte 2 × 48 = 96 of the array.
                result.Action[i] = global::Module.epw((global::__MAPI33__INTERNALS__._action*) (lpAction + i * 48));
                i++;
            }
             while (i < result.Action.Length);
        }

        return result;
    }
    /// <summary>
    /// Copies an address list into an ADRENTRY array with one element per entry, taking the entry
    /// count from the first four bytes. A null list gives null.
    /// </summary>
    public static global::MAPI33.ADRENTRY[] epw(global::__MAPI33__INTERNALS__._ADRLIST* lpAdrList)
    {
        global::MAPI33.ADRENTRY[] result;
        if (lpAdrList == null)
        {
            result = null;
        }
        else
        {
            int cEntries = *(int*) lpAdrList;
            global::MAPI33.ADRENTRY[] ret = result = new global::MAPI33.ADRENTRY[cEntries];
            if (result == null)
                throw new global::System.OutOfMemoryException();
            if (0 < (uint) cEntries)
            {
                // lpRow points at an entry's value count, starting eight bytes into the list. The
                // entry's value array pointer sits four bytes after that count, and each next
                // entry is 12 bytes further on. For example, entry 2's count is at byte 8 + 2 × 12
                // = 32.
                byte* lpRow = (byte*) lpAdrList + 8;
                uint i = 0;
                do
                {
                    uint cValues = *(uint*) lpRow;
                    byte* lpProps = *(byte**) (lpRow + 4);
                    // An entry with no values or a null value array stays a null element of the
                    // result instead of becoming an empty ADRENTRY.
                    if (0 < cValues && lpProps != null)
                    {
                        ret[i] = new global::MAPI33.ADRENTRY((int) cValues);
                        if (ret[i] == null)
                            throw new global::System.OutOfMemoryException();
                        uint k = 0;
                        while (k < *(uint*) lpRow)
                        {
                            // Each _SPropValue is 16 bytes, so value k starts at byte k × 16 of
                            // the entry's array.
                            ret[i].PropVals[k] = global::Module.epw((global::__MAPI33__INTERNALS__._SPropValue*) (lpProps + k * 16));
                            k++;
                        }
                    }

                    i++;
                    lpRow += 12;
                }
                 while (i < *(uint*) lpAdrList);
            }

            result = ret;
        }

        return result;
    }
    /// <summary>
    /// Chooses the notification wrapper by the event type in the first four bytes. Each case is a
    /// single bit (1, 2, 4 up to 512, then 1073741824 and 2147483648). A value with two bits set,
    /// such as 3, therefore matches no case and gives null, as a null pointer does.
    /// </summary>
    public static global::MAPI33.MapiNotifications.NOTIFICATION epw(global::__MAPI33__INTERNALS__._NOTIFICATION* lpNotification)
    {
        if (lpNotification != null)
        {
            switch (*(uint*) lpNotification)
            {
                case 1:
                    {
                        return new global::MAPI33.MapiNotifications.CriticalError(lpNotification);
                    }

                case 2:
                    {
                        return new global::MAPI33.MapiNotifications.NewMail(lpNotification);
                    }

                case 4:
                    {
                        return new global::MAPI33.MapiNotifications.ObjectCreated(lpNotification);
                    }

                case 8:
                    {
                        return new global::MAPI33.MapiNotifications.ObjectDeleted(lpNotification);
                    }

                case 16:
                    {
                        return new global::MAPI33.MapiNotifications.ObjectModified(lpNotification);
                    }

                case 32:
                    {
                        return new global::MAPI33.MapiNotifications.ObjectMoved(lpNotification);
                    }

                case 64:
                    {
                        return new global::MAPI33.MapiNotifications.ObjectCopied(lpNotification);
                    }

                case 128:
                    {
                        return new global::MAPI33.MapiNotifications.SearchComplete(lpNotification);
                    }

                case 256:
                    {
                        return new global::MAPI33.MapiNotifications.TableModified(lpNotification);
                    }

                case 512:
                    {
                        return new global::MAPI33.MapiNotifications.StatusObjectModified(lpNotification);
                    }

                case 1073741824u:
                    {
                        return new global::MAPI33.MapiNotifications.ReservedForMapi(lpNotification);
                    }

                case 2147483648u:
                    {
                        return new global::MAPI33.MapiNotifications.Extended(lpNotification);
                    }
            }
        }

        return null;
    }
    /// <summary>
    /// The low 16 bits of the property tag in the first four bytes choose the wrapper, and the
    /// upper 16 bits are ignored. Example: tag 0x0037001F masks to 0x001F = 31, which gives
    /// MapiUnicode. A type not listed here, or a null pointer, returns null.
    /// </summary>
    public static global::MAPI33.MapiTypes.Value epw(global::__MAPI33__INTERNALS__._SPropValue* value)
    {
        if (value != null)
        {
            switch (*(uint*) value & 0xFFFF)
            {
                case 0:
                    {
                        return new global::MAPI33.MapiTypes.MapiUnspecified(value);
                    }

                case 1:
                    {
                        return new global::MAPI33.MapiTypes.MapiNull(value);
                    }

                case 2:
                    {
                        return new global::MAPI33.MapiTypes.MapiInt16(value);
                    }

                case 3:
                    {
                        return new global::MAPI33.MapiTypes.MapiInt32(value);
                    }

                case 4:
                    {
                        return new global::MAPI33.MapiTypes.MapiSingle(value);
                    }

                case 5:
                    {
                        return new global::MAPI33.MapiTypes.MapiDouble(value);
                    }

                case 6:
                    {
                        return new global::MAPI33.MapiTypes.MapiCurrency(value);
                    }

                case 7:
                    {
                        return new global::MAPI33.MapiTypes.MapiAppTime(value);
                    }

                case 10:
                    {
                        return new global::MAPI33.MapiTypes.MapiError(value);
                    }

                case 11:
                    {
                        return new global::MAPI33.MapiTypes.MapiBoolean(value);
                    }

                case 13:
                    {
                        return new global::MAPI33.MapiTypes.MapiObject(value);
                    }

                case 20:
                    {
                        return new global::MAPI33.MapiTypes.MapiInt64(value);
                    }

                case 30:
                    {
                        return new global::MAPI33.MapiTypes.MapiString(value);
                    }

                case 31:
                    {
                        return new global::MAPI33.MapiTypes.MapiUnicode(value);
                    }

                case 64:
                    {
                        return new global::MAPI33.MapiTypes.MapiSysTime(value);
                    }

                case 72:
                    {
                        return new global::MAPI33.MapiTypes.MapiGuid(value);
                    }

                case 253:
                    {
                        return new global::MAPI33.MapiTypes.MapiRestriction(value);
                    }

                case 254:
                    {
                        return new global::MAPI33.MapiTypes.MapiActions(value);
                    }

                case 258:
                    {
                        return new global::MAPI33.MapiTypes.MapiBinary(value);
                    }

                case 259:
                    {
                        return new global::MAPI33.MapiTypes.MapiFileHandle(value);
                    }

                case 260:
                    {
                        return new global::MAPI33.MapiTypes.MapiFileEa(value);
                    }

                // Each multi-valued type is its single-value type plus 4096 (0x1000). For example,
                // 4098 = 4096 + 2 pairs with Int16, 4099 = 4096 + 3 with Int32, and 4354 = 4096 +
                // 258 with Binary.
                case 4098:
                    {
                        return new global::MAPI33.MapiTypes.MapiInt16Array(value);
                    }

                case 4099:
                    {
                        return new global::MAPI33.MapiTypes.MapiInt32Array(value);
                    }

                case 4100:
                    {
                        return new global::MAPI33.MapiTypes.MapiSingleArray(value);
                    }

                case 4101:
                    {
                        return new global::MAPI33.MapiTypes.MapiDoubleArray(value);
                    }

                case 4116:
                    {
                        return new global::MAPI33.MapiTypes.MapiInt64Array(value);
                    }

                case 4126:
                    {
                        return new global::MAPI33.MapiTypes.MapiStringArray(value);
                    }

                case 4127:
                    {
                        return new global::MAPI33.MapiTypes.MapiUnicodeArray(value);
                    }

                case 4168:
                    {
                        return new global::MAPI33.MapiTypes.MapiGuidArray(value);
                    }

                case 4354:
                    {
                        return new global::MAPI33.MapiTypes.MapiBinaryArray(value);
                    }
            }
        }

        return null;
    }
    /// <summary>
    /// Reads the restriction type from the first four bytes and passes the wrapper a pointer to the
    /// body four bytes further on. Types 4, 5 and 7 all produce Compare, with the constructor
    /// overload chosen by the body's structure type. Unknown types and null give null.
    /// </summary>
    public static global::MAPI33.MapiRestrictions.Restriction epw(global::__MAPI33__INTERNALS__._SRestriction* lpRestriction)
    {
        if (lpRestriction != null)
        {
            switch (*(int*) lpRestriction)
            {
                case 0:
                    {
                        return new global::MAPI33.MapiRestrictions.And((global::__MAPI33__INTERNALS__._SAndRestriction*) ((nint) lpRestriction + 4));
                    }

                case 1:
                    {
                        return new global::MAPI33.MapiRestrictions.Or((global::__MAPI33__INTERNALS__._SOrRestriction*) ((nint) lpRestriction + 4));
                    }

                case 2:
                    {
                        return new global::MAPI33.MapiRestrictions.Not((global::__MAPI33__INTERNALS__._SNotRestriction*) ((nint) lpRestriction + 4));
                    }

                case 3:
                    {
                        return new global::MAPI33.MapiRestrictions.Content((global::__MAPI33__INTERNALS__._SContentRestriction*) ((nint) lpRestriction + 4));
                    }

                case 4:
                    {
                        return new global::MAPI33.MapiRestrictions.Compare((global::__MAPI33__INTERNALS__._SPropertyRestriction*) ((nint) lpRestriction + 4));
                    }

                case 5:
                    {
                        return new global::MAPI33.MapiRestrictions.Compare((global::__MAPI33__INTERNALS__._SComparePropsRestriction*) ((nint) lpRestriction + 4));
                    }

                case 6:
                    {
                        return new global::MAPI33.MapiRestrictions.BitMask((global::__MAPI33__INTERNALS__._SBitMaskRestriction*) ((nint) lpRestriction + 4));
                    }

                case 7:
                    {
                        return new global::MAPI33.MapiRestrictions.Compare((global::__MAPI33__INTERNALS__._SSizeRestriction*) ((nint) lpRestriction + 4));
                    }

                case 8:
                    {
                        return new global::MAPI33.MapiRestrictions.Exist((global::__MAPI33__INTERNALS__._SExistRestriction*) ((nint) lpRestriction + 4));
                    }

                case 9:
                    {
                        return new global::MAPI33.MapiRestrictions.Sub((global::__MAPI33__INTERNALS__._SSubRestriction*) ((nint) lpRestriction + 4));
                    }

                case 10:
                    {
                        return new global::MAPI33.MapiRestrictions.Comment((global::__MAPI33__INTERNALS__._SCommentRestriction*) ((nint) lpRestriction + 4));
                    }
            }
        }

        return null;
    }
    /// <summary>
    /// Converts a row set into a two-dimensional Value array indexed [row, column]. Null gives
    /// null, and zero rows give a 0 × 0 array.
    /// </summary>
    public static global::MAPI33.MapiTypes.Value[,] epw(global::__MAPI33__INTERNALS__._SRowSet* lpRows)
    {
        global::MAPI33.MapiTypes.Value[,] result;
        if (lpRows == null)
        {
            result = null;
        }
        else
        {
            uint cRows = *(uint*) lpRows;
            // The column count comes from the first row only, whose value count sits eight bytes
            // in. That read is skipped when there are no rows.
            uint cValues = 0 < cRows ? *(uint*) ((nint) lpRows + 8) : 0u;
            global::MAPI33.MapiTypes.Value[,] ret = result = new global::MAPI33.MapiTypes.Value[(int) cRows, (int) cValues];
            if (result == null)
                throw new global::System.OutOfMemoryException();
            uint i = 0;
            if (0 < *(uint*) lpRows)
            {
                // As in the address list overload, each row's value count is followed four bytes
                // later by its value pointer, and rows are 12 bytes apart. A row with zero values
                // leaves its cells null.
                byte* lpRow = (byte*) lpRows + 8;
                do
                {
                    uint j = 0;
                    if (0 < *(uint*) lpRow)
                    {
                        byte* lpProps = *(byte**) (lpRow + 4);
                        do
                        {
                            // Example: cell [1, 2] comes from the value at byte 2 × 16 = 32 of row
                            // 1's value array.
                            ret[i, j] = global::Module.epw((global::__MAPI33__INTERNALS__._SPropValue*) (lpProps + j * 16));
                            j++;
                        }
                         while (j < *(uint*) lpRow);
                    }

                    i++;
                    lpRow += 12;
                }
                 while (i < *(uint*) lpRows);
            }

            result = ret;
        }

        return result;
    }
    /// <summary>
    /// Copies a sort order set. The sort key count is at offset 0, the category count at 4, the
    /// expanded count at 8, and the keys start at offset 12. Null gives null.
    /// </summary>
    public static global::MAPI33.SortOrderSet epw(global::__MAPI33__INTERNALS__._SSortOrderSet* lpOrder)
    {
        if (lpOrder == null)
            return null;
        global::MAPI33.SortOrderSet result = new global::MAPI33.SortOrderSet(*(int*) lpOrder);
        if (result == null)
            throw new global::System.OutOfMemoryException();
        result.Categories = *(uint*) ((nint) lpOrder + 4);
        result.Expanded = *(uint*) ((nint) lpOrder + 8);
        uint i = 0;
        if (0 < *(uint*) lpOrder)
        {
            // Each key is two uints, a property tag followed by a sort direction, so key i starts
            // at byte 12 + 8 × i; key 1, for example, starts at byte 20.
            uint* sortOrder = (uint*) ((nint) lpOrder + 12);
            do
            {
                result.Segments[i].Tag = (global::MAPI33.Tags) sortOrder[0];
                result.Segments[i].Order = (global::MAPI33.SortOrder.TYPE) sortOrder[1];
                i++;
                sortOrder += 2;
            }
             while (i < *(uint*) lpOrder);
        }

        return result;
    }
}
