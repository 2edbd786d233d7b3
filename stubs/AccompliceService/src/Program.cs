// Stand-in for the program's SOAP web service, which cannot be had: a small HTTP server on
// 127.0.0.1 that speaks the SOAP 1.1 document/literal of the client proxy (Reference.cs), reading
// and writing each operation with XmlSerializer over the proxy's own method signatures.
// Usage: mono AccompliceService.exe [port (8731)] [state file (beside the exe)]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Web.Services.Protocols;
using System.Xml;
using System.Xml.Serialization;

namespace AccompliceServer
{
	static class Program
	{
		const string Soap = "http://schemas.xmlsoap.org/soap/envelope/";

		class Operation
		{
			public MethodInfo Method;
			public XmlSerializer Request, Response;
		}
		static readonly Dictionary<string, Operation> operations = new Dictionary<string, Operation>();

		static int Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 8731;
			string state = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AccompliceService.state.xml");
			UserService service = new UserService(state);
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/AccompliceService/");
			listener.Start();
			Console.WriteLine("Listening on http://127.0.0.1:{0}/AccompliceService/UserService.asmx, state in {1}", port, state);
			while (true)
			{
				HttpListenerContext context = listener.GetContext();
				try { Handle(service, context); }
				catch (Exception e) { Console.Error.WriteLine(e); }
				finally { context.Response.Close(); }
			}
		}

		static void Handle(UserService service, HttpListenerContext context)
		{
			byte[] reply;
			try
			{
				XmlReader reader = XmlReader.Create(context.Request.InputStream);
				reader.MoveToContent();
				reader.ReadStartElement("Envelope", Soap);
				if (reader.MoveToContent() == XmlNodeType.Element && reader.IsStartElement("Header", Soap))
					reader.Skip();
				reader.MoveToContent();
				reader.ReadStartElement("Body", Soap);
				reader.MoveToContent();
				Operation operation = Find(reader.LocalName);
				object[] input = (object[])operation.Request.Deserialize(reader);
				object[] args = new object[operation.Method.GetParameters().Length];
				input.CopyTo(args, 0);
				object result;
				try { result = operation.Method.Invoke(service, args); }
				catch (TargetInvocationException e) { throw e.InnerException; }
				object[] output = new object[] { result }.Concat(args.Skip(input.Length)).ToArray();
				service.Save();
				reply = Envelope(w => operation.Response.Serialize(w, output));
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e);
				context.Response.StatusCode = 500;
				reply = Envelope(w =>
				{
					w.WriteStartElement("soap", "Fault", Soap);
					w.WriteElementString("faultcode", "soap:Server");
					w.WriteElementString("faultstring", e.Message);
					w.WriteElementString("detail", "");
					w.WriteEndElement();
				});
			}
			context.Response.ContentType = "text/xml; charset=utf-8";
			context.Response.ContentLength64 = reply.Length;
			context.Response.OutputStream.Write(reply, 0, reply.Length);
		}

		/// <summary>
		/// Maps an operation of the client proxy: its request element holds the in parameters, its
		/// response element the return value (named operation + "Result") and the out parameters,
		/// each with the XML attributes the proxy declares; UserService has the same signature.
		/// </summary>
		static Operation Find(string name)
		{
			Operation operation;
			if (operations.TryGetValue(name, out operation))
				return operation;
			MethodInfo proxy = typeof(Solnotec.AccompliceService.AccompliceService).GetMethod(name);
			MethodInfo method = typeof(UserService).GetMethod(name);
			if (proxy == null || method == null)
				throw new InvalidOperationException("Unknown operation: " + name);
			SoapDocumentMethodAttribute soap = (SoapDocumentMethodAttribute)proxy.GetCustomAttributes(typeof(SoapDocumentMethodAttribute), false)[0];
			ParameterInfo[] parameters = proxy.GetParameters();
			XmlReflectionMember[] input = parameters.Where(p => !p.IsOut).Select(p => Member(p.Name, p.ParameterType, p)).ToArray();
			XmlReflectionMember[] output = new[] { Member(name + "Result", proxy.ReturnType, proxy.ReturnTypeCustomAttributes) }
				.Concat(parameters.Where(p => p.IsOut).Select(p => Member(p.Name, p.ParameterType.GetElementType(), p))).ToArray();
			XmlReflectionImporter importer = new XmlReflectionImporter();
			XmlSerializer[] serializers = XmlSerializer.FromMappings(new XmlMapping[] {
				importer.ImportMembersMapping(name, soap.RequestNamespace, input, true),
				importer.ImportMembersMapping(name + "Response", soap.ResponseNamespace, output, true) });
			operation = new Operation { Method = method, Request = serializers[0], Response = serializers[1] };
			operations[name] = operation;
			return operation;
		}

		static XmlReflectionMember Member(string name, Type type, ICustomAttributeProvider attributes)
		{
			return new XmlReflectionMember { MemberName = name, MemberType = type, XmlAttributes = new XmlAttributes(attributes) };
		}

		static byte[] Envelope(Action<XmlWriter> body)
		{
			MemoryStream stream = new MemoryStream();
			using (XmlWriter w = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
			{
				w.WriteStartDocument();
				w.WriteStartElement("soap", "Envelope", Soap);
				w.WriteStartElement("soap", "Body", Soap);
				body(w);
				w.WriteEndElement();
				w.WriteEndElement();
			}
			return stream.ToArray();
		}
	}
}
