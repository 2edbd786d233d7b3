/*
 * A SOAP client proxy that turns each remote operation of one web service into a typed method call
 * over HTTP. Every operation comes in three forms: a blocking method that calls Invoke, and a
 * BeginX/EndX pair that calls BeginInvoke and EndInvoke in the older IAsyncResult pattern.
 * Arguments travel as an object array in parameter order. The reply comes back as an object array:
 * slot 0 holds the operation's result and any later slots hold out parameters in declared order.
 * ReturnValues and NameValue define the XML shape of most results. Every call on one instance goes
 * to the same Url, which the constructor sets and callers may reassign.
 */
using System.Diagnostics;
using System.Xml.Serialization;
using System;
using System.Web.Services.Protocols;
using System.Web.Services;

namespace Solnotec.AccompliceService {
    
    
    /// <summary>
    /// DebuggerStepThrough makes the debugger step over these thin wrapper methods instead of into
    /// them. DesignerCategory("code") makes the designer open the class as code. The binding
    /// attribute names the SOAP binding and gives the XML namespace that every request and response
    /// element below is qualified with.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="AccompliceServiceSoap", Namespace="http://webservices.example/webservices/")]
    public class AccompliceService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        /// <summary>
        /// Only the endpoint is set here; every other transport setting, such as timeout,
        /// credentials and proxy, keeps the value SoapHttpClientProtocol gives a new instance.
        /// </summary>
        public AccompliceService() {
            // Points at the local machine by default. A caller that needs another server must
            // assign Url before calling, because Invoke and BeginInvoke read it each time they
            // send a request.
            this.Url = "http://localhost/AccompliceService/UserService.asmx";
        }
        
        /// <summary>
        /// The first argument is the SOAPAction header sent with the request. Literal use with
        /// Wrapped style means the body holds one element named after the operation, with one child
        /// per parameter, named after the C# parameter. Renaming a parameter in any method below
        /// therefore changes the XML the server receives.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webservices.example/webservices/IsAcceptingUserConnections", RequestNamespace="http://webservices.example/webservices/", ResponseNamespace="http://webservices.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool IsAcceptingUserConnections() {
            // Invoke looks up this method's attributes by the name string, so the string must
            // match the C# method name exactly. It serializes the arguments, posts them and blocks
            // until the reply arrives. A server fault surfaces as SoapException and a transport
            // failure as WebException. The empty array sends an operation element with no
            // children.
            object[] results = this.Invoke("IsAcceptingUserConnections", new object[0]);
            // Slot 0 holds the return value, which the serializer has already read as bool from
            // the method's declared return type, so the cast only unboxes it.
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Sends the same request without blocking. The callback runs when the reply arrives, and
        /// asyncState comes back through the IAsyncResult so the caller can tell several pending
        /// requests apart.
        /// </summary>
        public System.IAsyncResult BeginIsAcceptingUserConnections(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("IsAcceptingUserConnections", new object[0], callback, asyncState);
        }
        
        /// <summary>
        /// Must receive the IAsyncResult that the matching Begin call returned. If the request is
        /// still running, this call blocks until it finishes.
        /// </summary>
        public bool EndIsAcceptingUserConnections(System.IAsyncResult asyncResult) {
            // EndInvoke rethrows any fault or transport error raised while the request ran, so
            // errors from the asynchronous form surface here rather than in the Begin call.
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Same binding settings as above. The version string becomes the single child element of
        /// the request.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webservices.example/webservices/Ping1", RequestNamespace="http://webservices.example/webservices/", ResponseNamespace="http://webservices.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReturnValues Ping1(string version) {
            // Invoke pairs each array entry with a parameter name by position, so this array must
            // list values in the same order as the method's parameters.
            object[] results = this.Invoke("Ping1", new object[] {
                        version});
            // The result is a ReturnValues object, carrying a status code and optional name/value
            // pairs rather than a single plain value.
            return ((ReturnValues)(results[0]));
        }
        
        /// <summary>
        /// As with every Begin method here, the IAsyncResult it returns must be passed to the End
        /// method of the same operation.
        /// </summary>
        public System.IAsyncResult BeginPing1(string version, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Ping1", new object[] {
                        version}, callback, asyncState);
        }
        
        public ReturnValues EndPing1(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ReturnValues)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webservices.example/webservices/Logon1", RequestNamespace="http://webservices.example/webservices/", ResponseNamespace="http://webservices.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReturnValues Logon1(string token, string userId, string version) {
            // Three children are sent in this order: token, userId, version.
            object[] results = this.Invoke("Logon1", new object[] {
                        token,
                        userId,
                        version});
            // The caller reads the status from returnCode; no exception is raised for a
            // non-success code, only for SOAP faults and transport errors.
            return ((ReturnValues)(results[0]));
        }
        
        public System.IAsyncResult BeginLogon1(string token, string userId, string version, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Logon1", new object[] {
                        token,
                        userId,
                        version}, callback, asyncState);
        }
        
        public ReturnValues EndLogon1(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ReturnValues)(results[0]));
        }
        
        /// <summary>
        /// The message text becomes element content, so the XML serializer escapes markup
        /// characters itself and callers pass the text unescaped.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webservices.example/webservices/ClientOutboundMessage1", RequestNamespace="http://webservices.example/webservices/", ResponseNamespace="http://webservices.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReturnValues ClientOutboundMessage1(string token, string myId, string toId, string message) {
            // The order token, myId, toId, message here must stay in step with the parameter list
            // above.
            object[] results = this.Invoke("ClientOutboundMessage1", new object[] {
                        token,
                        myId,
                        toId,
                        message});
            return ((ReturnValues)(results[0]));
        }
        
        public System.IAsyncResult BeginClientOutboundMessage1(string token, string myId, string toId, string message, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ClientOutboundMessage1", new object[] {
                        token,
                        myId,
                        toId,
                        message}, callback, asyncState);
        }
        
        public ReturnValues EndClientOutboundMessage1(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ReturnValues)(results[0]));
        }
        
        /// <summary>
        /// Unlike most operations in this class, myId comes before token. All five parameters are
        /// strings, so a caller that swaps positional arguments still compiles and sends the values
        /// under the wrong element names.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webservices.example/webservices/RequestFixRelation", RequestNamespace="http://webservices.example/webservices/", ResponseNamespace="http://webservices.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReturnValues RequestFixRelation(string myId, string token, string version, string toId, string message) {
            // The array repeats that order, myId first, so the values keep the element names the
            // parameters give them.
            object[] results = this.Invoke("RequestFixRelation", new object[] {
                        myId,
                        token,
                        version,
                        toId,
                        message});
            return ((ReturnValues)(results[0]));
        }
        
        public System.IAsyncResult BeginRequestFixRelation(string myId, string token, string version, string toId, string message, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RequestFixRelation", new object[] {
                        myId,
                        token,
                        version,
                        toId,
                        message}, callback, asyncState);
        }
        
        public ReturnValues EndRequestFixRelation(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ReturnValues)(results[0]));
        }
        
        /// <summary>
        /// Out parameters are written into the response element after the result, so the reply
        /// array here has three slots: the result, then messages, then messageNames.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webservices.example/webservices/GetAllInboundMessages1", RequestNamespace="http://webservices.example/webservices/", ResponseNamespace="http://webservices.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReturnValues GetAllInboundMessages1(string token, string userId, out string[] messages, out string[] messageNames) {
            object[] results = this.Invoke("GetAllInboundMessages1", new object[] {
                        token,
                        userId});
            // Slot 1 maps to the first out parameter and slot 2 to the second, following their
            // order in the signature.
            messages = ((string[])(results[1]));
            messageNames = ((string[])(results[2]));
            // Both out parameters are assigned before the return, as C# requires of every out
            // parameter on each normal exit path.
            return ((ReturnValues)(results[0]));
        }
        
        /// <summary>
        /// The Begin form takes only input parameters; out values cannot exist until the reply
        /// arrives, so they move to the End method.
        /// </summary>
        public System.IAsyncResult BeginGetAllInboundMessages1(string token, string userId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAllInboundMessages1", new object[] {
                        token,
                        userId}, callback, asyncState);
        }
        
        /// <summary>
        /// Returns through out parameters the same two arrays the synchronous form returns, read
        /// from the same slots 1 and 2.
        /// </summary>
        public ReturnValues EndGetAllInboundMessages1(System.IAsyncResult asyncResult, out string[] messages, out string[] messageNames) {
            object[] results = this.EndInvoke(asyncResult);
            messages = ((string[])(results[1]));
            messageNames = ((string[])(results[2]));
            return ((ReturnValues)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webservices.example/webservices/ConfirmMessageReception1", RequestNamespace="http://webservices.example/webservices/", ResponseNamespace="http://webservices.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReturnValues ConfirmMessageReception1(string token, string userId, string messageName) {
            // One message is named by messageName; the reply carries only a status, with no out
            // values.
            object[] results = this.Invoke("ConfirmMessageReception1", new object[] {
                        token,
                        userId,
                        messageName});
            return ((ReturnValues)(results[0]));
        }
        
        public System.IAsyncResult BeginConfirmMessageReception1(string token, string userId, string messageName, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ConfirmMessageReception1", new object[] {
                        token,
                        userId,
                        messageName}, callback, asyncState);
        }
        
        public ReturnValues EndConfirmMessageReception1(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ReturnValues)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webservices.example/webservices/GetNMessages1", RequestNamespace="http://webservices.example/webservices/", ResponseNamespace="http://webservices.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReturnValues GetNMessages1(string token, string userId, out int numMessages) {
            // Two inputs go out; the reply carries the result plus one integer.
            object[] results = this.Invoke("GetNMessages1", new object[] {
                        token,
                        userId});
            // Slot 1 has already been read as int from the out parameter's declared type; the cast
            // unboxes it.
            numMessages = ((int)(results[1]));
            return ((ReturnValues)(results[0]));
        }
        
        public System.IAsyncResult BeginGetNMessages1(string token, string userId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetNMessages1", new object[] {
                        token,
                        userId}, callback, asyncState);
        }
        
        public ReturnValues EndGetNMessages1(System.IAsyncResult asyncResult, out int numMessages) {
            object[] results = this.EndInvoke(asyncResult);
            numMessages = ((int)(results[1]));
            return ((ReturnValues)(results[0]));
        }
        
        /// <summary>
        /// emails and codes are string arrays; in literal encoding each becomes a wrapper element
        /// holding one child element per item.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webservices.example/webservices/RegisterUser2", RequestNamespace="http://webservices.example/webservices/", ResponseNamespace="http://webservices.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReturnValues RegisterUser2(string token, string userId, string[] emails, string[] codes, string first, string last, string alias, string version) {
            // Eight values in parameter order; the two arrays are sent as whole arrays, not spread
            // into separate elements.
            object[] results = this.Invoke("RegisterUser2", new object[] {
                        token,
                        userId,
                        emails,
                        codes,
                        first,
                        last,
                        alias,
                        version});
            return ((ReturnValues)(results[0]));
        }
        
        public System.IAsyncResult BeginRegisterUser2(string token, string userId, string[] emails, string[] codes, string first, string last, string alias, string version, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RegisterUser2", new object[] {
                        token,
                        userId,
                        emails,
                        codes,
                        first,
                        last,
                        alias,
                        version}, callback, asyncState);
        }
        
        public ReturnValues EndRegisterUser2(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ReturnValues)(results[0]));
        }
        
        /// <summary>
        /// The same request as RegisterUser2 with one more element, affiliateCode, at the end. The
        /// server tells the two operations apart by SOAPAction and element name, not by argument
        /// count.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webservices.example/webservices/RegisterUser3", RequestNamespace="http://webservices.example/webservices/", ResponseNamespace="http://webservices.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReturnValues RegisterUser3(string token, string userId, string[] emails, string[] codes, string first, string last, string alias, string version, string affiliateCode) {
            // affiliateCode comes last in the array, matching its place in the parameter list.
            object[] results = this.Invoke("RegisterUser3", new object[] {
                        token,
                        userId,
                        emails,
                        codes,
                        first,
                        last,
                        alias,
                        version,
                        affiliateCode});
            return ((ReturnValues)(results[0]));
        }
        
        public System.IAsyncResult BeginRegisterUser3(string token, string userId, string[] emails, string[] codes, string first, string last, string alias, string version, string affiliateCode, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RegisterUser3", new object[] {
                        token,
                        userId,
                        emails,
                        codes,
                        first,
                        last,
                        alias,
                        version,
                        affiliateCode}, callback, asyncState);
        }
        
        public ReturnValues EndRegisterUser3(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ReturnValues)(results[0]));
        }
        
        /// <summary>
        /// The smallest authenticated request here: only token and userId are sent, and only a
        /// status comes back.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webservices.example/webservices/StartTrial", RequestNamespace="http://webservices.example/webservices/", ResponseNamespace="http://webservices.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReturnValues StartTrial(string token, string userId) {
            object[] results = this.Invoke("StartTrial", new object[] {
                        token,
                        userId});
            return ((ReturnValues)(results[0]));
        }
        
        public System.IAsyncResult BeginStartTrial(string token, string userId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("StartTrial", new object[] {
                        token,
                        userId}, callback, asyncState);
        }
        
        public ReturnValues EndStartTrial(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ReturnValues)(results[0]));
        }
        
        /// <summary>
        /// volumeLicenseId is passed as an opaque string; no format is checked on this side before
        /// sending.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webservices.example/webservices/RedeemVolumeLicense", RequestNamespace="http://webservices.example/webservices/", ResponseNamespace="http://webservices.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReturnValues RedeemVolumeLicense(string token, string userId, string volumeLicenseId) {
            object[] results = this.Invoke("RedeemVolumeLicense", new object[] {
                        token,
                        userId,
                        volumeLicenseId});
            return ((ReturnValues)(results[0]));
        }
        
        public System.IAsyncResult BeginRedeemVolumeLicense(string token, string userId, string volumeLicenseId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RedeemVolumeLicense", new object[] {
                        token,
                        userId,
                        volumeLicenseId}, callback, asyncState);
        }
        
        public ReturnValues EndRedeemVolumeLicense(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ReturnValues)(results[0]));
        }
        
        /// <summary>
        /// Sends name fields and version, but unlike RegisterUser2 no email or code arrays.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webservices.example/webservices/ConfigureUser", RequestNamespace="http://webservices.example/webservices/", ResponseNamespace="http://webservices.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReturnValues ConfigureUser(string token, string userId, string first, string last, string alias, string version) {
            object[] results = this.Invoke("ConfigureUser", new object[] {
                        token,
                        userId,
                        first,
                        last,
                        alias,
                        version});
            return ((ReturnValues)(results[0]));
        }
        
        public System.IAsyncResult BeginConfigureUser(string token, string userId, string first, string last, string alias, string version, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ConfigureUser", new object[] {
                        token,
                        userId,
                        first,
                        last,
                        alias,
                        version}, callback, asyncState);
        }
        
        public ReturnValues EndConfigureUser(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ReturnValues)(results[0]));
        }
        
        /// <summary>
        /// RegisterEmails and DeleteEmails below send identical parameter shapes; only the
        /// operation name and SOAPAction differ, so mixing up the two calls still compiles.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webservices.example/webservices/RegisterEmails", RequestNamespace="http://webservices.example/webservices/", ResponseNamespace="http://webservices.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReturnValues RegisterEmails(string token, string userId, string[] emails) {
            object[] results = this.Invoke("RegisterEmails", new object[] {
                        token,
                        userId,
                        emails});
            return ((ReturnValues)(results[0]));
        }
        
        public System.IAsyncResult BeginRegisterEmails(string token, string userId, string[] emails, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RegisterEmails", new object[] {
                        token,
                        userId,
                        emails}, callback, asyncState);
        }
        
        public ReturnValues EndRegisterEmails(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ReturnValues)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webservices.example/webservices/DeleteEmails", RequestNamespace="http://webservices.example/webservices/", ResponseNamespace="http://webservices.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReturnValues DeleteEmails(string token, string userId, string[] emails) {
            // Same token, userId, emails order as RegisterEmails.
            object[] results = this.Invoke("DeleteEmails", new object[] {
                        token,
                        userId,
                        emails});
            return ((ReturnValues)(results[0]));
        }
        
        public System.IAsyncResult BeginDeleteEmails(string token, string userId, string[] emails, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteEmails", new object[] {
                        token,
                        userId,
                        emails}, callback, asyncState);
        }
        
        public ReturnValues EndDeleteEmails(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ReturnValues)(results[0]));
        }
        
        /// <summary>
        /// emails and verCodes travel as two separate arrays; any pairing of entries between them
        /// by position is left to the server, since nothing here checks their lengths.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webservices.example/webservices/VerifyUser", RequestNamespace="http://webservices.example/webservices/", ResponseNamespace="http://webservices.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReturnValues VerifyUser(string token, string userId, string[] emails, string[] verCodes, string version) {
            // Five values in parameter order, the two arrays in the middle.
            object[] results = this.Invoke("VerifyUser", new object[] {
                        token,
                        userId,
                        emails,
                        verCodes,
                        version});
            return ((ReturnValues)(results[0]));
        }
        
        public System.IAsyncResult BeginVerifyUser(string token, string userId, string[] emails, string[] verCodes, string version, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("VerifyUser", new object[] {
                        token,
                        userId,
                        emails,
                        verCodes,
                        version}, callback, asyncState);
        }
        
        public ReturnValues EndVerifyUser(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ReturnValues)(results[0]));
        }
        
        /// <summary>
        /// inviteIfNotFound is sent as an XML boolean, written as true or false. IsNullable=false
        /// on the out array means its items carry no nil marker, so it holds only the entries
        /// present in the reply.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webservices.example/webservices/FindUserByEmail2", RequestNamespace="http://webservices.example/webservices/", ResponseNamespace="http://webservices.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReturnValues FindUserByEmail2(string token, string userId, string emailToFind, bool inviteIfNotFound, string firstName, string lastName, string invitationMessage, [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)] out NameValue[] userFields) {
            // Seven inputs in parameter order; the reply has two slots, the result and the field
            // list.
            object[] results = this.Invoke("FindUserByEmail2", new object[] {
                        token,
                        userId,
                        emailToFind,
                        inviteIfNotFound,
                        firstName,
                        lastName,
                        invitationMessage});
            // Slot 1 holds a flat list of NameValue entries, each pairing a field name with an
            // untyped value.
            userFields = ((NameValue[])(results[1]));
            return ((ReturnValues)(results[0]));
        }
        
        public System.IAsyncResult BeginFindUserByEmail2(string token, string userId, string emailToFind, bool inviteIfNotFound, string firstName, string lastName, string invitationMessage, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("FindUserByEmail2", new object[] {
                        token,
                        userId,
                        emailToFind,
                        inviteIfNotFound,
                        firstName,
                        lastName,
                        invitationMessage}, callback, asyncState);
        }
        
        public ReturnValues EndFindUserByEmail2(System.IAsyncResult asyncResult, out NameValue[] userFields) {
            object[] results = this.EndInvoke(asyncResult);
            userFields = ((NameValue[])(results[1]));
            return ((ReturnValues)(results[0]));
        }
        
        /// <summary>
        /// The batch form of FindUserByEmail2: firstNames, lastNames and invitationMessages are
        /// arrays. NestingLevel=1 applies the non-nullable item rule to the inner arrays of the
        /// jagged result, which holds one inner array per outer item.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webservices.example/webservices/FindUsersByEmails2", RequestNamespace="http://webservices.example/webservices/", ResponseNamespace="http://webservices.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReturnValues FindUsersByEmails2(string token, string userId, string[] emailsToFind, bool inviteIfNotFound, string[] firstNames, string[] lastNames, string[] invitationMessages, [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false, NestingLevel=1)] out NameValue[][] usersFields) {
            object[] results = this.Invoke("FindUsersByEmails2", new object[] {
                        token,
                        userId,
                        emailsToFind,
                        inviteIfNotFound,
                        firstNames,
                        lastNames,
                        invitationMessages});
            // The jagged array arrives in slot 1; the outer level and each inner level are
            // separate XML array wrappers.
            usersFields = ((NameValue[][])(results[1]));
            return ((ReturnValues)(results[0]));
        }
        
        public System.IAsyncResult BeginFindUsersByEmails2(string token, string userId, string[] emailsToFind, bool inviteIfNotFound, string[] firstNames, string[] lastNames, string[] invitationMessages, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("FindUsersByEmails2", new object[] {
                        token,
                        userId,
                        emailsToFind,
                        inviteIfNotFound,
                        firstNames,
                        lastNames,
                        invitationMessages}, callback, asyncState);
        }
        
        public ReturnValues EndFindUsersByEmails2(System.IAsyncResult asyncResult, out NameValue[][] usersFields) {
            object[] results = this.EndInvoke(asyncResult);
            usersFields = ((NameValue[][])(results[1]));
            return ((ReturnValues)(results[0]));
        }
        
        /// <summary>
        /// Looks up another user by theirId on behalf of myId; like FindUserByEmail2, it returns
        /// the fields through an out NameValue array.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webservices.example/webservices/FindUserByGuid1", RequestNamespace="http://webservices.example/webservices/", ResponseNamespace="http://webservices.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReturnValues FindUserByGuid1(string token, string myId, string theirId, [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)] out NameValue[] userFields) {
            object[] results = this.Invoke("FindUserByGuid1", new object[] {
                        token,
                        myId,
                        theirId});
            // userFields comes from slot 1, the only out slot in this reply.
            userFields = ((NameValue[])(results[1]));
            return ((ReturnValues)(results[0]));
        }
        
        public System.IAsyncResult BeginFindUserByGuid1(string token, string myId, string theirId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("FindUserByGuid1", new object[] {
                        token,
                        myId,
                        theirId}, callback, asyncState);
        }
        
        public ReturnValues EndFindUserByGuid1(System.IAsyncResult asyncResult, out NameValue[] userFields) {
            object[] results = this.EndInvoke(asyncResult);
            userFields = ((NameValue[])(results[1]));
            return ((ReturnValues)(results[0]));
        }
        
        /// <summary>
        /// Sends message and logId with no log type; LogClientError2 below adds one.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webservices.example/webservices/LogClientError1", RequestNamespace="http://webservices.example/webservices/", ResponseNamespace="http://webservices.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReturnValues LogClientError1(string token, string userId, string message, string logId) {
            object[] results = this.Invoke("LogClientError1", new object[] {
                        token,
                        userId,
                        message,
                        logId});
            return ((ReturnValues)(results[0]));
        }
        
        public System.IAsyncResult BeginLogClientError1(string token, string userId, string message, string logId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("LogClientError1", new object[] {
                        token,
                        userId,
                        message,
                        logId}, callback, asyncState);
        }
        
        public ReturnValues EndLogClientError1(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ReturnValues)(results[0]));
        }
        
        /// <summary>
        /// logType is an enum, which the XML serializer sends as the member name rather than its
        /// numeric value, so renaming an enum member changes the value the server receives.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webservices.example/webservices/LogClientError2", RequestNamespace="http://webservices.example/webservices/", ResponseNamespace="http://webservices.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReturnValues LogClientError2(string token, string userId, string message, string logId, LogActionType logType) {
            // logType comes last in the array, matching its place in the parameter list.
            object[] results = this.Invoke("LogClientError2", new object[] {
                        token,
                        userId,
                        message,
                        logId,
                        logType});
            return ((ReturnValues)(results[0]));
        }
        
        public System.IAsyncResult BeginLogClientError2(string token, string userId, string message, string logId, LogActionType logType, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("LogClientError2", new object[] {
                        token,
                        userId,
                        message,
                        logId,
                        logType}, callback, asyncState);
        }
        
        public ReturnValues EndLogClientError2(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ReturnValues)(results[0]));
        }
        
        /// <summary>
        /// Here userId precedes token, the same reversed order as RequestFixRelation, and version
        /// sits between token and message.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webservices.example/webservices/AggregateData", RequestNamespace="http://webservices.example/webservices/", ResponseNamespace="http://webservices.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReturnValues AggregateData(string userId, string token, string version, string message) {
            // The array keeps that reversed order so each value goes out under the element name of
            // its own parameter.
            object[] results = this.Invoke("AggregateData", new object[] {
                        userId,
                        token,
                        version,
                        message});
            return ((ReturnValues)(results[0]));
        }
        
        public System.IAsyncResult BeginAggregateData(string userId, string token, string version, string message, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AggregateData", new object[] {
                        userId,
                        token,
                        version,
                        message}, callback, asyncState);
        }
        
        /// <summary>
        /// As with every End method here, this one returns only the ReturnValues from slot 0.
        /// </summary>
        public ReturnValues EndAggregateData(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ReturnValues)(results[0]));
        }
    }
    
    /// <summary>
    /// XmlType puts this type in the service's namespace so the serializer matches reply elements
    /// to it. The serializer reads and writes public fields, so both fields must stay public.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservices.example/webservices/")]
    public class ReturnValues {
        
        /// <summary>
        /// The XML serializer reads this enum by member name; a name the enum does not define makes
        /// deserialization throw InvalidOperationException.
        /// </summary>
        public ReturnCode returnCode;
        
        /// <summary>
        /// With IsNullable=false the items carry no nil marker; the field itself is null when the
        /// reply holds no nameValues element.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public NameValue[] nameValues;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservices.example/webservices/")]
    public class NameValue {
        
        /// <summary>
        /// Each name is a plain string; nothing here checks it against a fixed list of names.
        /// </summary>
        public string name;
        
        /// <summary>
        /// Declared as object, so the serializer writes the value with an xsi:type attribute and
        /// builds that type when reading. A value whose type it does not recognize comes back as an
        /// XmlNode array.
        /// </summary>
        public object val;
    }
}
