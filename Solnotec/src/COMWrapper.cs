/*
 * Invoke receives every call made on the transparent proxy. It ends the object on IDisposable
 * calls and otherwise forwards the call by name through Call, which tries event accessors, then
 * properties matched by index count, then methods matched by name and parameter count. Arguments
 * and Convert fit each value to the target's parameter types and fit results to the interface's
 * return type, so interface-typed results come back as new wrappers. CanCastTo lets the proxy be
 * cast to other interfaces the target supports.
 */
using System;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace Solnotec
{
	/// <summary>
	/// Late binding of the IOutlook interfaces: CreateInstance creates the object that the
	/// interface's ComProgId names (Interaction.CreateObject), and Wrap gives a proxy through
	/// which each interface call reaches the object's member of the same name, as IDispatch
	/// calls do. Interface-typed results come back wrapped; disposing a wrapper releases the
	/// object.
	/// </summary>
	public sealed class COMWrapper : RealProxy, IRemotingTypeInfo
	{
		private object target;
		private readonly Type interfaceType;

		private COMWrapper(object target, Type interfaceType) : base(interfaceType)
		{
			this.target = target;
			this.interfaceType = interfaceType;
		}

		public static object CreateInstance(Type interfaceType)
		{
			ComProgIdAttribute progId = ComProgIdAttribute.GetAttribute(interfaceType);
			if (progId == null)
				throw new ArgumentException("The interface has no ComProgId attribute.", "interfaceType");
			return Wrap(Microsoft.VisualBasic.Interaction.CreateObject(progId.Value, string.Empty), interfaceType);
		}

		public static object Wrap(object obj, Type interfaceType)
		{
			// Null, or an object that already implements the interface, is returned as is; Unwrap
			// keeps a wrapper from wrapping another wrapper's proxy.
			if (obj == null || interfaceType.IsInstanceOfType(obj))
				return obj;
			return new COMWrapper(Unwrap(obj), interfaceType).GetTransparentProxy();
		}

		private static object Unwrap(object obj)
		{
			COMWrapper w = obj != null && RemotingServices.IsTransparentProxy(obj) ? RemotingServices.GetRealProxy(obj) as COMWrapper : null;
			return w != null ? w.target : obj;
		}

		public override IMessage Invoke(IMessage msg)
		{
			IMethodCallMessage call = (IMethodCallMessage)msg;
			MethodInfo method = (MethodInfo)call.MethodBase;
			object[] args = call.Args;
			try
			{
				object result;
				// Dispose drops the target, after which any other call fails with
				// ObjectDisposedException instead of reaching a released object.
				if (method.DeclaringType == typeof(IDisposable))
				{
					if (target is IDisposable)
						((IDisposable)target).Dispose();
					target = null;
					result = null;
				}
				else if (target == null)
					throw new ObjectDisposedException(interfaceType.Name);
				else
					result = Convert(Call(method.Name, args), method.ReturnType);
				// Args goes back in the message so that by-ref values written in Call reach the
				// caller.
				return new ReturnMessage(result, args, args.Length, call.LogicalCallContext, call);
			}
			catch (TargetInvocationException e)
			{
				// Reflection wraps the target's exceptions, so the inner one is returned and the
				// caller sees the object's own error.
				return new ReturnMessage(e.InnerException, call);
			}
			catch (Exception e)
			{
				return new ReturnMessage(e, call);
			}
		}

		/// <summary>Calls the target's method, property accessor or event accessor of that name.</summary>
		private object Call(string name, object[] args)
		{
			Type type = target.GetType();
			int sep = name.IndexOf('_');
			// A name such as get_Item splits into prefix "get" and member "Item"; a name with no
			// underscore, or one that starts with it, is taken as a plain method name.
			string prefix = sep > 0 ? name.Substring(0, sep) : null, member = sep > 0 ? name.Substring(sep + 1) : name;
			if (prefix == "add" || prefix == "remove")
			{
				EventInfo ev = type.GetEvent(member);
				if (ev != null)
				{
					if (prefix == "add") ev.AddEventHandler(target, (Delegate)args[0]); else ev.RemoveEventHandler(target, (Delegate)args[0]);
					return null;
				}
			}
			if (prefix == "get" || prefix == "set")
				foreach (PropertyInfo p in type.GetProperties())
				{
					ParameterInfo[] index = p.GetIndexParameters();
					// A setter's last argument is the value, so get_Item(i) and set_Item(i, v)
					// both match an Item property with one index parameter.
					int n = args.Length - (prefix == "set" ? 1 : 0);
					if (p.Name != member || index.Length != n)
						continue;
					object[] at = Arguments(index, args, n);
					if (prefix == "get")
						return p.GetValue(target, at);
					p.SetValue(target, Convert(args[n], p.PropertyType), at);
					return null;
				}
			foreach (MethodInfo m in type.GetMethods())
			{
				ParameterInfo[] ps = m.GetParameters();
				if (m.Name != name || ps.Length != args.Length)
					continue;
				object[] at = Arguments(ps, args, args.Length);
				object result = m.Invoke(target, at);
				// By-ref results are copied back into args, which Invoke returns to the caller of
				// the proxy.
				for (int i = 0; i < ps.Length; i++)
					if (ps[i].ParameterType.IsByRef) args[i] = at[i];
				return result;
			}
			// Reached only when no event, property or method matches by name and argument count.
			throw new MissingMemberException(type.FullName, name);
		}

		private static object[] Arguments(ParameterInfo[] ps, object[] args, int n)
		{
			object[] at = new object[n];
			for (int i = 0; i < n; i++)
			{
				Type t = ps[i].ParameterType;
				at[i] = Convert(args[i], t.IsByRef ? t.GetElementType() : t);
			}
			return at;
		}

		/// <summary>Fits a value to the type on the other side: wraps or unwraps objects, converts enums and numbers.</summary>
		private static object Convert(object value, Type type)
		{
			if (value == null || type == typeof(void))
				return null;
			// Interface-typed values get a wrapper; anything else is unwrapped first, so a wrapped
			// object passed back to the target reaches it as the raw object.
			if (type.IsInterface && !type.IsInstanceOfType(value))
				return Wrap(value, type);
			value = Unwrap(value);
			if (type.IsInstanceOfType(value))
				return value;
			if (type.IsEnum)
				return Enum.ToObject(type, System.Convert.ChangeType(value, Enum.GetUnderlyingType(type)));
			return value is IConvertible ? System.Convert.ChangeType(value, type) : value;
		}

		bool IRemotingTypeInfo.CanCastTo(Type fromType, object o)
		{
			// Casts succeed only to interfaces, either ones the wrapped interface derives from or
			// ones the target object implements.
			return fromType.IsInterface && (fromType.IsAssignableFrom(interfaceType) || fromType.IsInstanceOfType(target));
		}

		string IRemotingTypeInfo.TypeName
		{
			get { return interfaceType.FullName; }
			set { }
		}
	}
}
