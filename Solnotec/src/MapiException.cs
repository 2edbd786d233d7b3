/*
 * Wraps MAPI33 result codes in an exception that can carry extended MAPIERROR details and survive
 * serialization. Call is the entry point for checking a MAPI result. An OK code returns true, and
 * codes that Failed does not treat as failures return false. Failures are thrown, with extended
 * details fetched through the object's GetLastError method when reflection finds one.
 */
using System;
using System.Diagnostics;
using System.Reflection;

using MAPI33;
using System.Runtime.Serialization;

namespace Solnotec
{
	[Serializable]
	class MapiException : ApplicationException, ISerializable
	{
		private MAPI33.Error error;
		private MAPI33.MAPIERROR mapiError;

		public MapiException(MAPI33.Error error)
			: base(string.Format("MAPI error (0x{0:X8}): {1}", (uint)error, error))
		{
			this.error = error;
			this.mapiError = null;
		}

		public MapiException(MAPI33.Error error, MAPI33.MAPIERROR mapiError)
			: base(mapiError != null ?
			string.Format("MAPI error (0x{0:X8}): {1}: {2} ({3}): {4} (0x{5:X8})",
						(uint)error, error,
						mapiError.Component, mapiError.Context,
						mapiError.Error, mapiError.LowLevelError) :
			string.Format("MAPI error (0x{0:X8}): {1}", (uint)error, error)
			)
		{
			this.error = error;
			this.mapiError = mapiError;
		}

		public MAPI33.Error Error
		{
			get { return error; }
		}

		public MAPI33.MAPIERROR MapiError
		{
			get { return mapiError; }
		}

		public override void GetObjectData(
			SerializationInfo info,
			StreamingContext context)
		{
			base.GetObjectData(info, context);
			
			// The keys written here must match the ones the deserialization constructor reads; the
			// error is stored as an int and cast back when read.
			info.AddValue("error", (int) error);

			if (mapiError != null)
			{
				// HasMapiError records whether the five mapiError fields follow, so the reader
				// knows whether to rebuild a MAPIERROR or leave it null.
				info.AddValue("HasMapiError", true);

				info.AddValue("mapiError.Component", mapiError.Component);
				info.AddValue("mapiError.Context", mapiError.Context);
				info.AddValue("mapiError.Error", mapiError.Error);
				info.AddValue("mapiError.LowLevelError", mapiError.LowLevelError);
				info.AddValue("mapiError.Version", mapiError.Version);
			}
			else
			{
				info.AddValue("HasMapiError", false);
			}
		}

		public MapiException(System.Runtime.Serialization.SerializationInfo si,
			System.Runtime.Serialization.StreamingContext sc
		)
			: base(si, sc)
		{
			error = (MAPI33.Error) si.GetInt32("error");

			bool hasMapiError = si.GetBoolean("HasMapiError");
			if (hasMapiError)
			{
				mapiError = new MAPI33.MAPIERROR();
				mapiError.Component = si.GetString("mapiError.Component");
				mapiError.Context = si.GetUInt32("mapiError.Context");
				mapiError.Error = si.GetString("mapiError.Error");
				mapiError.LowLevelError = si.GetUInt32("mapiError.LowLevelError");
				mapiError.Version = si.GetUInt32("mapiError.Version");
			}
			else
			{
				mapiError = null;
			}
		}

		internal static bool Failed(MAPI33.Error hr)
		{
			// A code is a failure only when its top bit is set and it is not one of the listed
			// values. 0x80040113 has the top bit set yet yields false, so Call returns false for
			// it instead of throwing.
			return (((int)hr) & unchecked((int)0x80000000)) != 0 &&
				hr != (MAPI33.Error)MAPI33.ErrorCodes.OK && 
				(int)hr != 0x00040380 && 
				hr != (MAPI33.Error)1 &&
				hr != (MAPI33.Error)0x80040113;
		}

		internal static bool Succeeded(MAPI33.Error hr)
		{
			// Success means exactly OK; any other code counts as not succeeded, whether or not
			// Failed treats it as a failure.
			return hr == (MAPI33.Error)MAPI33.ErrorCodes.OK;
		}

		internal static bool Call(MAPI33.Error hr)
		{
			return Call(hr, null);
		}

		internal static bool Call(MAPI33.Error hr, object obj)
		{
			// Verbose tracing logs every result, while warning-level tracing logs only results
			// other than OK.
			Trace.WriteLineIf(
				App.MapiTrace.TraceVerbose ||
				(App.MapiTrace.TraceWarning && !Succeeded(hr)), 
				"returned: " + hr, "MAPI TRACE");

			if (Succeeded(hr))
			{
				return true;
			}
			else if (!Failed(hr))
			{
				// Codes that are neither OK nor failures return false without throwing, so the
				// caller has to check the result.
				return false;
			}

			Trace.WriteLineIf(
				App.MapiTrace.TraceError,
				string.Format("returned: {0}\n{1}",
				hr, Util.StackDump()), "MAPI TRACE");

			if (obj != null)
			{
				try
				{
					// GetLastError is looked up by name, so any object exposing such a method can
					// supply extended info; after Invoke, its out parameter comes back in args[1].
					MethodInfo mi = obj.GetType().GetMethod("GetLastError");
					if (mi != null)
					{
						object[] args = new object[] { hr, null };
						mi.Invoke(obj, args);
						MAPI33.MAPIERROR mapiError = args[1] as MAPI33.MAPIERROR;
						if (mapiError != null)
						{
							throw new MapiException(hr, mapiError);
						}
					}
				}
				catch (Exception ex) when (!(ex is MapiException))
				{
					// Errors while fetching extended info are caught here and only traced; the
					// richer exception thrown inside the try passes on to the caller.
					System.Diagnostics.Trace.WriteLineIf(
						App.TraceSwitch.TraceVerbose, 
						Util.GetAllExceptionMessages(ex), "TRACE");
				}
			}
			// Reached when there is no extended info, so callers get the exception holding just the
			// code.
			throw new MapiException(hr);
		}
	}
}
