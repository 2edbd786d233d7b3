/*
 * Attribute that ties a COM interface to an event sink type and the GUID of its event interface.
 * The constructors accept the sink as a Type or a type name, and the GUID as a Guid, a string or
 * an interface type. GetAttribute finds the attribute on an interface or, failing that, on one it
 * inherits.
 */
namespace Solnotec {
	using System;
	using System.Reflection;
	using System.Runtime.InteropServices;

	[AttributeUsage(AttributeTargets.Interface, Inherited=false, AllowMultiple=false)]
	public sealed class ComEventsAttribute : System.Attribute {
		Type eventSinkType; // a type that implements the event interface
		Guid eventsGuid; // guid to the event interface

		/// <summary>
		/// Checks the type itself first, then its inherited interfaces in GetInterfaces order, and
		/// returns the first attribute found; returns null when none carries it.
		/// </summary>
		public static ComEventsAttribute GetAttribute(Type interfaceType) {
			if (interfaceType == null) throw new ArgumentNullException("interfaceType");
			Type t = typeof(ComEventsAttribute);
			object[] attr = interfaceType.GetCustomAttributes(t, false);
			if (attr == null || attr.Length == 0) foreach (Type i in interfaceType.GetInterfaces()) {
				interfaceType = i;
				attr = interfaceType.GetCustomAttributes(t, false);
				if (attr != null && attr.Length != 0) break;
				}
			if (attr == null || attr.Length == 0) return null;
			return (ComEventsAttribute)attr[0];
		}

		/// <summary>
		/// Returns Empty for a non-interface, for a missing or empty GuidAttribute, and for a
		/// malformed value.
		/// </summary>
		private static Guid GetGuid(Type interfaceType) {
			if (interfaceType == null || !interfaceType.IsInterface) return Guid.Empty;
			object [] attrs = interfaceType.GetCustomAttributes(typeof(GuidAttribute), false);
			if (attrs == null || attrs.Length == 0) return Guid.Empty;
			GuidAttribute guidAttr = (GuidAttribute)attrs[0];
			if (guidAttr == null || guidAttr.Value == null || guidAttr.Value.Length == 0) return Guid.Empty;
			try {
				return new Guid(guidAttr.Value);
			} catch(FormatException) {
			}
			return Guid.Empty;
		}

		/// <summary>
		/// A string that isn't a valid GUID is tried as a type name, whose interface GuidAttribute
		/// then supplies the value; the result is Empty if neither works.
		/// </summary>
		private static Guid GetGuid(string guid) {
			if (guid == null || guid.Length == 0) return Guid.Empty;
			try {
				return new Guid(guid);
			} catch(FormatException) {
			}
			Type t = Type.GetType(guid);
			if (t != null) return GetGuid(t);
			return Guid.Empty;
		}

		public ComEventsAttribute(Type eventSinkType, Guid eventsGuid) {
			this.eventSinkType = eventSinkType;
			this.eventsGuid = eventsGuid;
		}

		public ComEventsAttribute(Type eventSinkType, string eventsGuid) {
			this.eventSinkType = eventSinkType;
			this.eventsGuid = GetGuid(eventsGuid);
		}

		public ComEventsAttribute(string eventSinkType, Guid eventsGuid) {
			// Type.GetType returns null for a name it can't resolve, which leaves EventSinkType
			// null.
			this.eventSinkType = Type.GetType(eventSinkType);
			this.eventsGuid = eventsGuid;
		}

		public ComEventsAttribute(string eventSinkType, string eventsGuid) {
			this.eventSinkType = Type.GetType(eventSinkType);
			this.eventsGuid = GetGuid(eventsGuid);
		}

		public ComEventsAttribute(Type eventSinkType, Type interfaceType) {
			this.eventSinkType = eventSinkType;
			eventsGuid = GetGuid(interfaceType);
		}

		public ComEventsAttribute(string eventSinkType, Type interfaceType) {
			this.eventSinkType = Type.GetType(eventSinkType);
			eventsGuid = GetGuid(interfaceType);
		}

		public Type EventSinkType { get { return eventSinkType; } }
		public Guid EventsGuid { get { return eventsGuid; } }
	}
}
