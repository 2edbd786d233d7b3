/*
 * Delegate signatures whose parameters are raw pointers to structures such as _SPropValue,
 * _SBinaryArray and IStream, each returning an int; the pointer types are why all but two are
 * declared unsafe.
 */
namespace __MAPI33__INTERNALS__
{
    /// <summary>
    /// The uint count comes before the _SPropValue pointer, the same count-then-array order used in
    /// the change delegates below.
    /// </summary>
    internal unsafe delegate int ExchangeImportContentsChanges2ConfigForConversionStreamDelegate(IStream* lpStream, uint ulFlags, uint cValuesConversion, _SPropValue* lpPropArrayConversion);
    /// <summary>
    /// IStream** gives the callee a slot to write a stream pointer into, unlike the single IStream*
    /// that the Config delegates take.
    /// </summary>
    internal unsafe delegate int ExchangeImportContentsChanges2ImportMessageChangeAsAStreamDelegate(uint cpvalChanges, _SPropValue* ppvalChanges, uint ulFlags, IStream** lppstream);
    internal unsafe delegate int ExchangeImportContentsChangesConfigDelegate(IStream* lpStream, uint ulFlags);
    /// <summary>
    /// Both GetLastError signatures take an int hResult and flags, and hand back a _MAPIERROR
    /// through a double pointer.
    /// </summary>
    internal unsafe delegate int ExchangeImportContentsChangesGetLastErrorDelegate(int hResult, uint ulFlags, _MAPIERROR** lppMAPIError);
    internal unsafe delegate int ExchangeImportContentsChangesImportMessageChangeDelegate(uint cpvalChanges, _SPropValue* ppvalChanges, uint ulFlags, IMessage** lppmessage);
    internal unsafe delegate int ExchangeImportContentsChangesImportMessageDeletionDelegate(uint ulFlags, _SBinaryArray* lpSourceEntryList);
    /// <summary>
    /// Passes five byte buffers, each as a uint length followed by its byte pointer, giving ten
    /// parameters in cb/pb order.
    /// </summary>
    internal unsafe delegate int ExchangeImportContentsChangesImportMessageMoveDelegate(uint cbSourceKeySrcFolder, byte* pbSourceKeySrcFolder, uint cbSourceKeySrcMessage, byte* pbSourceKeySrcMessage, uint cbPCLMessage, byte* pbPCLMessage, uint cbSourceKeyDestMessage, byte* pbSourceKeyDestMessage, uint cbChangeNumDestMessage, byte* pbChangeNumDestMessage);
    internal unsafe delegate int ExchangeImportContentsChangesImportPerUserReadStateChangeDelegate(uint cElements, _ReadState* lpReadState);
    internal unsafe delegate int ExchangeImportContentsChangesUpdateStateDelegate(IStream* lpStream);
    internal unsafe delegate int ExchangeImportHierarchyChangesConfigDelegate(IStream* lpStream, uint ulFlags);
    internal unsafe delegate int ExchangeImportHierarchyChangesGetLastErrorDelegate(int hResult, uint ulFlags, _MAPIERROR** lppMAPIError);
    internal unsafe delegate int ExchangeImportHierarchyChangesImportFolderChangeDelegate(uint cpvalChanges, _SPropValue* ppvalChanges);
    internal unsafe delegate int ExchangeImportHierarchyChangesImportFolderDeletionDelegate(uint ulFlags, _SBinaryArray* lpSourceEntryList);
    internal unsafe delegate int ExchangeImportHierarchyChangesUpdateStateDelegate(IStream* lpStream);
    /// <summary>
    /// Receives a notification count and a pointer to native _NOTIFICATION data.
    /// </summary>
    internal unsafe delegate int MAPIAdviseSinkOnNotifyDelegate(uint Notif, _NOTIFICATION* Notifications);
    /// <summary>
    /// The progress getters hand their value back through a uint pointer rather than through the
    /// int return.
    /// </summary>
    internal unsafe delegate int MAPIProgressGetFlagsDelegate(uint* Flags);
    internal unsafe delegate int MAPIProgressGetMaxDelegate(uint* Max);
    internal unsafe delegate int MAPIProgressGetMinDelegate(uint* Min);
    /// <summary>
    /// Takes plain uints, so unlike its neighbours it needs no unsafe modifier.
    /// </summary>
    internal delegate int MAPIProgressProgressDelegate(uint Value, uint Count, uint Total);
    internal unsafe delegate int MAPIProgressSetLimitsDelegate(uint* Min, uint* Max, uint* Flags);
    /// <summary>
    /// Takes and returns nothing, so it also needs no unsafe modifier.
    /// </summary>
    internal delegate void NET_Dispose_Delegate();
}
