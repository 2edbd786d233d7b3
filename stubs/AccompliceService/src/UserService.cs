// Stand-in for the work of the program's web service: users and their e-mails, the user
// directory, the mailbox that relays messages between users, and the error and statistics log.
// Sign-in is a plain stand-in (every user is accepted, every e-mail given is taken as verified);
// no trial is granted, every licence code is refused and no ads are served.
// Each method has the signature of the client proxy's operation of the same name (Reference.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Solnotec.AccompliceService;

namespace AccompliceServer
{
	public class User
	{
		public string Id, Token, First = "", Last = "", Alias = "";
		public int Status; // the client's UserRegistrationType: 1 Invited, 3 Active
		public List<string> Emails = new List<string>();
	}

	public class Letter
	{
		public string To, Name, Body;
	}

	public class State
	{
		public List<User> Users = new List<User>();
		public List<Letter> Letters = new List<Letter>();
	}

	public class UserService
	{
		const int Invited = 1, Active = 3;
		static readonly XmlSerializer serializer = new XmlSerializer(typeof(State));
		readonly string file, log;
		readonly State state = new State();

		public UserService(string file)
		{
			this.file = file;
			log = Path.ChangeExtension(file, ".log");
			if (File.Exists(file))
				using (Stream s = File.OpenRead(file))
					state = (State)serializer.Deserialize(s);
		}

		public void Save()
		{
			using (Stream s = File.Create(file))
				serializer.Serialize(s, state);
		}

		static string Id(string id) { return new Guid(id).ToString("N"); }
		User Find(string id) { id = Id(id); return state.Users.Find(u => u.Id == id); }
		User FindByEmail(string email) { return state.Users.Find(u => u.Emails.Any(e => string.Equals(e, email, StringComparison.OrdinalIgnoreCase))); }
		static NameValue Value(string name, object val) { return new NameValue { name = name, val = val }; }
		static ReturnValues Reply(ReturnCode code, params NameValue[] values) { return new ReturnValues { returnCode = code, nameValues = values }; }
		static ReturnValues Ok(params NameValue[] values) { return Reply(ReturnCode.OK, values); }
		void Log(string kind, string userId, string text) { File.AppendAllText(log, string.Format("{0:u} {1} {2}\n{3}\n", DateTime.UtcNow, kind, userId, text)); }

		/// <summary>The user block the client applies to its identity: id, status and every e-mail with its state.</summary>
		ReturnValues UserReply(User u)
		{
			if (u == null)
				return Reply(ReturnCode.Error, Value("Error", "Unknown user"));
			List<NameValue> values = new List<NameValue> { Value("UserId", new Guid(u.Id)), Value("RegistrationStatus", u.Status) };
			for (int i = 0; i < u.Emails.Count; i++)
			{
				values.Add(Value("email" + i, u.Emails[i]));
				values.Add(Value("state" + i, true));
			}
			return Ok(values.ToArray());
		}

		static NameValue[] Fields(User u, string email)
		{
			return new[] { Value("Id", u.Id), Value("First", u.First), Value("Last", u.Last), Value("Email", email ?? u.Emails.FirstOrDefault() ?? ""), Value("Alias", u.Alias), Value("RegistrationStatus", u.Status) };
		}

		/// <summary>Finds a user by e-mail; an unknown e-mail may be invited, which records it as an invited user.</summary>
		NameValue[] Lookup(string userId, string email, bool invite, string first, string last, string message)
		{
			User u = FindByEmail(email);
			if (u == null && invite)
			{
				u = new User { Id = Guid.NewGuid().ToString("N"), First = first ?? "", Last = last ?? "", Status = Invited, Emails = { email } };
				state.Users.Add(u);
				Log("Invitation", userId, email + ": " + message);
			}
			return u == null ? null : Fields(u, email);
		}

		void AddEmails(User u, string[] emails)
		{
			foreach (string e in emails ?? new string[0])
				if (!u.Emails.Any(x => string.Equals(x, e, StringComparison.OrdinalIgnoreCase)))
					u.Emails.Add(e);
		}

		ReturnValues Queue(string myId, string toId, string message)
		{
			state.Letters.Add(new Letter { To = Id(toId), Name = Guid.NewGuid().ToString("N"), Body = message });
			return UserReply(Find(myId));
		}

		public bool IsAcceptingUserConnections() { return true; }

		public ReturnValues Ping1(string version) { return Ok(); }

		public ReturnValues Logon1(string token, string userId, string version)
		{
			User u = Find(userId);
			if (u != null)
				u.Token = token;
			return Ok();
		}

		/// <summary>Registers the user with the e-mails given, all verified. A user invited under one of
		/// them is taken over, so the reply's UserId is the id its inviters already know.</summary>
		public ReturnValues RegisterUser3(string token, string userId, string[] emails, string[] codes, string first, string last, string alias, string version, string affiliateCode)
		{
			User u = Find(userId) ?? (emails ?? new string[0]).Select(FindByEmail).FirstOrDefault(x => x != null && x.Status == Invited);
			if (u == null)
				state.Users.Add(u = new User { Id = Id(userId) });
			u.Token = token;
			u.First = first ?? "";
			u.Last = last ?? "";
			u.Alias = alias ?? "";
			u.Status = Active;
			AddEmails(u, emails);
			return UserReply(u);
		}

		public ReturnValues ConfigureUser(string token, string userId, string first, string last, string alias, string version)
		{
			User u = Find(userId);
			if (u != null)
			{
				u.First = first ?? "";
				u.Last = last ?? "";
				u.Alias = alias ?? "";
			}
			return UserReply(u);
		}

		public ReturnValues RegisterEmails(string token, string userId, string[] emails)
		{
			User u = Find(userId);
			if (u != null)
				AddEmails(u, emails);
			return UserReply(u);
		}

		public ReturnValues DeleteEmails(string token, string userId, string[] emails)
		{
			User u = Find(userId);
			if (u != null)
				u.Emails.RemoveAll(e => (emails ?? new string[0]).Contains(e, StringComparer.OrdinalIgnoreCase));
			return UserReply(u);
		}

		public ReturnValues VerifyUser(string token, string userId, string[] emails, string[] verCodes, string version)
		{
			return RegisterEmails(token, userId, emails);
		}

		public ReturnValues FindUserByEmail2(string token, string userId, string emailToFind, bool inviteIfNotFound, string firstName, string lastName, string invitationMessage, out NameValue[] userFields)
		{
			userFields = Lookup(userId, emailToFind, inviteIfNotFound, firstName, lastName, invitationMessage) ?? new NameValue[0];
			return Ok();
		}

		public ReturnValues FindUsersByEmails2(string token, string userId, string[] emailsToFind, bool inviteIfNotFound, string[] firstNames, string[] lastNames, string[] invitationMessages, out NameValue[][] usersFields)
		{
			usersFields = (emailsToFind ?? new string[0]).Select((e, i) => Lookup(userId, e, inviteIfNotFound,
				firstNames?.ElementAtOrDefault(i), lastNames?.ElementAtOrDefault(i), invitationMessages?.ElementAtOrDefault(i))).ToArray();
			return Ok();
		}

		public ReturnValues FindUserByGuid1(string token, string myId, string theirId, out NameValue[] userFields)
		{
			User u = Find(theirId);
			userFields = u == null ? null : Fields(u, null);
			return Ok();
		}

		public ReturnValues ClientOutboundMessage1(string token, string myId, string toId, string message)
		{
			return Queue(myId, toId, message);
		}

		public ReturnValues RequestFixRelation(string myId, string token, string version, string toId, string message)
		{
			return Queue(myId, toId, message);
		}

		public ReturnValues GetNMessages1(string token, string userId, out int numMessages)
		{
			string id = Id(userId);
			numMessages = state.Letters.Count(l => l.To == id);
			return Ok();
		}

		public ReturnValues GetAllInboundMessages1(string token, string userId, out string[] messages, out string[] messageNames)
		{
			string id = Id(userId);
			List<Letter> letters = state.Letters.FindAll(l => l.To == id);
			messages = letters.Select(l => l.Body).ToArray();
			messageNames = letters.Select(l => l.Name).ToArray();
			return Ok();
		}

		public ReturnValues ConfirmMessageReception1(string token, string userId, string messageName)
		{
			string id = Id(userId);
			state.Letters.RemoveAll(l => l.To == id && l.Name == messageName);
			return Ok();
		}

		public ReturnValues LogClientError2(string token, string userId, string message, string logId, LogActionType logType)
		{
			Log(logType + " " + logId, userId, message);
			return Ok();
		}

		public ReturnValues AggregateData(string userId, string token, string version, string message)
		{
			Log("AggregateData " + version, userId, message);
			return Ok();
		}

		public ReturnValues StartTrial(string token, string userId) { return Ok(); }

		public ReturnValues RedeemVolumeLicense(string token, string userId, string volumeLicenseId)
		{
			return Ok(Value("VolumeLicenseProblem", "This licence code cannot be redeemed."));
		}
	}
}
