using System;

namespace Solnotec
{
	/// <summary>
	/// Attribute based mechanism for getting/setting ProgId registry values for a COM
	/// object.
	/// </summary>
	/// <remarks>
	/// This attribute is applied to an interface used for a COM component.  RegAsm or by
	/// our managed DLL registration process use this attribute to get the ProgId used to set
	/// the registry value.
	/// </remarks>
	[System.AttributeUsage( AttributeTargets.Interface,
		Inherited = false, AllowMultiple = false ) ]
	public sealed class ComProgIdAttribute : System.Attribute
	{
		private string val;

		/// <summary>
		/// Gets the ProgId value for the interface type.
		/// </summary>
		/// <param name="interfaceType">The interface type to search</param>
		/// <returns>A <see cref="ComProgIdAttribute"/> instance which has the ProgId set.</returns>
		public static ComProgIdAttribute GetAttribute( System.Type interfaceType )
		{
			if( interfaceType == null )
			{
				throw new System.ArgumentNullException( "interfaceType" );
			}

			System.Type compType = typeof( ComProgIdAttribute );
			System.Object[] attrs = interfaceType.GetCustomAttributes( compType, false );
			if( attrs  == null || attrs.Length == 0 )
			{ // loop through all interfaces searching for the first attribute
				// The interfaces come back in no guaranteed order, so with several tagged bases
				// the one chosen is not fixed.
				System.Type[] types = interfaceType.GetInterfaces();
				foreach( System.Type t in types )
				{
					// The parameter is reused as the loop variable, so after the loop it no longer
					// holds the type passed in.
					interfaceType = t;
					attrs = interfaceType.GetCustomAttributes( compType, false );
					if( attrs != null && attrs.Length > 0 )
					{
						break;
					}
				}
			}

			// Returns null instead of throwing when neither the type nor any of its interfaces has
			// the attribute.
			if( attrs == null || attrs.Length == 0 )
			{
				return null;
			}

			return (ComProgIdAttribute)attrs[0];
		}

		/// <summary>
		/// Initializes a new instance of the ComproIdAttribute class.
		/// </summary>
		/// <param name="val">The ProgId value for the object.</param>
		public ComProgIdAttribute( string val )
		{
			this.val = val;
		}

		/// <summary>
		/// Gets the ProgId.
		/// </summary>
		/// <returns>The ProgId for the interface.</returns>
		public string Value
		{
			get
			{
				return this.val;
			}
		}
	}

}
