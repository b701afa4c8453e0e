/*
 * Talks to a licensing web service over HTTP with Basic authentication: SendUserInfo posts
 * registration details, and GetDaysLeft asks how many subscription days a serial has left. Both
 * report HTTP outcomes through out parameters. A WebException with no HTTP response becomes
 * ServerUnavailable, and an error response's JSON body is converted to XML by JsonToXml, with its
 * error element mapped through ErrorLookup to the error enum. GetDaysLeft parses the success body
 * the same way and can fill feature names from a serial-prefix table. No state is kept between
 * calls.
 */
namespace Framework.UI.Admin
{
  using System;
  using System.Collections.Generic;
  using System.Windows;
  using System.Net;
  using System.Xml.Linq;
  using System.Xml;
  using System.IO;
  using System.Security.Cryptography.X509Certificates;
  using System.Text;
  using System.Security;
  using FrameWork.Versions.Base.CLR;
  using Newtonsoft.Json;

  public class ZennoNiaSubscriptionCheck
  {
    /// <summary>
    /// Tag attached to every debug line this class writes.
    /// </summary>
    public const string DebugTag = "SUBCHECK";
    public const string Domain = "https://lrs-api.licensing.example";
    public const string User = "lrs-user";
    public const string Pass = "PLACEHOLDER_PASSWORD";

    /// <summary>
    /// Any non-error HTTP status counts as success: the response body is read and ignored,
    /// errorCode stays OK and errorString stays null. Only WebException is caught, so a null
    /// serial, userInfo or SelectedCountry throws out of the method, as does an error body that
    /// cannot be converted from JSON.
    /// </summary>
    public static void SendUserInfo(string serial, string productCode, UserInfoDialogModel userInfo, out ZennoNiaLrsError errorCode, out string errorString)
    {
       errorCode = ZennoNiaLrsError.OK;
       errorString = null;
       
       try
       {
           var xdata = new XElement("root");
           xdata.Add(new XElement("serial", serial.ToUpper()),
              new XElement("product_code", productCode),
              new XElement("email", userInfo.Email),
              new XElement("first_name", userInfo.FirstName),
              new XElement("last_name", userInfo.LastName),
              new XElement("company", userInfo.CompanyName),
              new XElement("country", userInfo.SelectedCountry.TwoLetterISORegionName));
            
           // The last argument omits the root element, so the JSON is a flat object such as
           // {"serial":"AB12","product_code":...} with one property per child element.
           string jsonText = JsonConvert.SerializeXmlNode(xdata.ToXmlNode(), Newtonsoft.Json.Formatting.None, true);

           HttpWebRequest httprequest = (HttpWebRequest)HttpWebRequest.Create(string.Format("{0}/registration/", Domain));
           httprequest.Method = "POST";
           httprequest.ContentType = "application/json";
           // The credentials go in a Basic header set directly on the request, so the first
           // request carries them without waiting for a challenge.
           httprequest.Headers["Authorization"] = GetAuthHeader(User, Pass);

           // Disposing the writer closes the request stream, which has to happen before
           // GetResponse sends the request.
           using (StreamWriter streamWriter = new StreamWriter(httprequest.GetRequestStream()))
           {
               streamWriter.Write(jsonText);
           }

           using (var httpResponse = httprequest.GetResponse() as HttpWebResponse)
           using (var stream = httpResponse.GetResponseStream())
           using (var sr = new StreamReader(stream, Encoding.UTF8))           
           {     
               sr.ReadToEnd();
           }          
       }
       catch (WebException webException)
       {
            using (WebResponse response = webException.Response)
            {
                HttpWebResponse httpResponse = response as HttpWebResponse;
                               
                // A refused connection, or any failure without an HTTP response such as a
                // name-resolution error or a timeout, gives ServerUnavailable and a fixed XML
                // errorString in the same shape that server errors are converted to.
                if (webException.Status == WebExceptionStatus.ConnectFailure || httpResponse == null)
                {                  
                   errorString = "<subscription_check_response><URL></URL><error>server_unavailable</error></subscription_check_response>";
                   FrameWork.Debug.CLR.DebugOut.FrameworkDebugOutput(errorString, DebugTag);  
                   errorCode = ZennoNiaLrsError.ServerUnavailable;
                   return;
                }

                 FrameWork.Debug.CLR.DebugOut.FrameworkDebugOutput(string.Format("Error code: {0}", httpResponse.StatusCode), DebugTag);

                 using (Stream responseStream = response.GetResponseStream())
                 using (StreamReader reader = new StreamReader(responseStream))
                 {
                     // Here errorString holds the server's error body as XML. An absent error
                     // element means OK, one listed in ErrorLookup gives its enum value, and
                     // anything else gives UnknownError.
                     errorString = JsonToXml(reader.ReadToEnd());
                     FrameWork.Debug.CLR.DebugOut.FrameworkDebugOutput(errorString, DebugTag);
                              
                     XElement xml = XElement.Parse(errorString);
                     if(xml.Element("error") == null)
                     {
                         errorCode = ZennoNiaLrsError.OK;
                     }
                     else if(ErrorLookup.ContainsKey(xml.Element("error").Value))
                     {
                         errorCode = ErrorLookup[xml.Element("error").Value];
                     }
                     else
                     {
                         errorCode = ZennoNiaLrsError.UnknownError;
                     }
                 }              
            }
       }
    }

    /// <summary>
    /// Convenience overload that discards the feature names.
    /// </summary>
    public static int GetDaysLeft(string serial, string productCode, out ZennoNiaLrsError errorCode, out string errorString)
    {
       string featureInternalName;
       string featureDisplayName;

       return GetDaysLeft(serial, productCode, out errorCode, out errorString, out featureInternalName, out featureDisplayName);
    }

    /// <summary>
    /// Returns the days left, or 0 when the request fails, the days text doesn't parse or the root
    /// name doesn't match. Every exception is caught except any thrown while a WebException is
    /// being handled.
    /// </summary>
    public static int GetDaysLeft(string serial, string productCode, out ZennoNiaLrsError errorCode, out string errorString, out string featureInternalName, out string featureDisplayName)
    {
        var stopwatch = new System.Diagnostics.Stopwatch();
        stopwatch.Start();
        
        errorCode = ZennoNiaLrsError.OK;
        errorString = null;
        featureInternalName = null;
        featureDisplayName = null;
        
        int daysLeft = 0;
      
        try
        {
            // The serial is uppercased, and the URL uses the trimmed serial and product code, so a
            // serial of " ab12 " appears as AB12 in the path.
            string upperSerial = serial.ToUpper();      // Ensure uppercase
            string url = string.Format("{0}/license/serial/{1}/product_code/{2}/", Domain, upperSerial.Trim(), productCode.Trim());
            FrameWork.Debug.CLR.DebugOut.FrameworkDebugOutput(url, DebugTag);
            
            HttpWebRequest httprequest = (HttpWebRequest)HttpWebRequest.Create(url);
            httprequest.Method = "GET";
            httprequest.Headers["Authorization"] = GetAuthHeader(User, Pass);

            using (var httpResponse = (HttpWebResponse)httprequest.GetResponse())
            {
                // Converts the success JSON body to XML under the root name JsonToXml always
                // assigns.
                XElement xml = XElement.Parse(GetPrintDaysXmlFromJson(httpResponse));

                if (xml.Name.ToString().Equals("subscription_check_response", StringComparison.OrdinalIgnoreCase))
                {
                    XElement days = xml.Element("days");
                    XElement productModel = xml.Element("product_model");
                    XElement productName = xml.Element("product_name");

                    // A missing days element throws here and is reported as UnknownError;
                    // unparseable text leaves daysLeft at 0 without setting an error.
                    int.TryParse(days.Value, out daysLeft);
                                               
                    if (productModel != null)
                    {
                        featureInternalName = productModel.Value;
                    }

                    if (productName != null)
                    {
                        featureDisplayName = productName.Value;
                    }

                    // remove any appended name
                    int atpos = featureInternalName == null ? -1 : featureInternalName.IndexOf("@");
                    // Drops everything from the first @ onward, so live_panel@x becomes
                    // live_panel. A name that starts with @ (index 0) or has no @ is left
                    // unchanged.
                    if (atpos > 0)
                    {
                        featureInternalName = featureInternalName.Substring(0, atpos);
                    }

                    // Its not giving us the name required by us for registered features
                    if (upperSerial.Length > 4 && FeatureSerialPrefixLookup.ContainsKey(upperSerial.Substring(0, 5)))
                    {
                        // Reached only for serials of at least five characters whose first five
                        // match FeatureSerialPrefixLookup. The table fills only names the server
                        // left null or empty, so server values take precedence.
                        if (string.IsNullOrEmpty(featureInternalName))
                        {
                            featureInternalName = FeatureSerialPrefixLookup[upperSerial.Substring(0, 5)].Item1;
                        }
                        if (string.IsNullOrEmpty(featureDisplayName))
                        {
                            featureDisplayName = FeatureSerialPrefixLookup[upperSerial.Substring(0, 5)].Item2;
                        }
                    }
                }
            }
        }
        catch (WebException webException)
        {
            using (WebResponse response = webException.Response)
            {
                HttpWebResponse httpResponse = response as HttpWebResponse;
                               
                // Same split as in SendUserInfo: no HTTP response means ServerUnavailable with a
                // fixed XML errorString.
                if (webException.Status == WebExceptionStatus.ConnectFailure ||
                    httpResponse == null)
                {
                   errorString = "<subscription_check_response><URL></URL><error>server_unavailable</error></subscription_check_response>";
                   FrameWork.Debug.CLR.DebugOut.FrameworkDebugOutput(errorString, DebugTag);                 
                   errorCode = ZennoNiaLrsError.ServerUnavailable;
                }
                else
                {
                    FrameWork.Debug.CLR.DebugOut.FrameworkDebugOutput(string.Format("Error code: {0}", httpResponse.StatusCode), DebugTag);

                    using(Stream responseStream = response.GetResponseStream())
                    using (StreamReader reader = new StreamReader(responseStream))
                    {
                       // The converted body only goes to debug output; on this path errorString
                       // stays null and errorCode alone carries the result.
                       string xmlResoponse = JsonToXml(reader.ReadToEnd());
                       FrameWork.Debug.CLR.DebugOut.FrameworkDebugOutput(xmlResoponse, DebugTag);

                       XElement xml = XElement.Parse(xmlResoponse);
                       errorCode = xml.Element("error") == null ? 
                           ZennoNiaLrsError.OK :                      // No Error?  Then all is well 
                           ErrorLookup.ContainsKey(xml.Element("error").Value) ?
                               ErrorLookup[xml.Element("error").Value] : // Error?  Get the LRS Error enum
                               ZennoNiaLrsError.UnknownError;
                    }
                }
            }
        }
        catch (Exception exception)
        {
            // Covers parse failures, a null serial or product code and any other non-web error;
            // the method still returns daysLeft afterwards.
            errorCode = ZennoNiaLrsError.UnknownError;
            errorString = "520: Unexpected Error Checking Subscription." ;
            FrameWork.Debug.CLR.DebugOut.FrameworkDebugOutput(errorString, DebugTag);
            FrameWork.Debug.CLR.DebugOut.FrameworkDebugOutput(exception.ToString(), DebugTag);
        }
        
        stopwatch.Stop();
        // The elapsed time covers the whole call, whether it succeeded or failed in a handled way.
        FrameWork.Debug.CLR.DebugOut.FrameworkDebugOutput("Registration http call took: " + stopwatch.ElapsedMilliseconds.ToString() + "ms", DebugTag);

        return daysLeft;
    }
      
    /// <summary>
    /// Reads the body as UTF-8 whatever charset the response declares, then converts it.
    /// </summary>
    private static string GetPrintDaysXmlFromJson(HttpWebResponse json_response)
    {     
        using (var stream = json_response.GetResponseStream())
        using (var sr = new StreamReader(stream, Encoding.UTF8))
        {
            return JsonToXml(sr.ReadToEnd());
        }    
    }
    
    private static string GetAuthHeader(string username, string password)
    {
        // Joins user:password, encodes it with Encoding.Default (the system ANSI code page on .NET
        // Framework) and Base64-encodes it; for a:b the header is Basic YTpi.
        return "Basic " + Convert.ToBase64String(Encoding.Default.GetBytes(username + ":" + password));
    }  

    private static string JsonToXml(string json)
    {
        XmlDocument doc = new XmlDocument();
        string blankxml = "<s></s>";
        doc.LoadXml(blankxml);

        // The JSON properties become child elements under a subscription_check_response root, so
        // {"days":"30"} turns into
        // <subscription_check_response><days>30</days></subscription_check_response>.
        XmlDocument xd = JsonConvert.DeserializeXmlNode(json, "subscription_check_response");
        System.IO.StringWriter sw = new System.IO.StringWriter();
        XmlTextWriter xw = new XmlTextWriter(sw);

        // The document has no XML declaration, so the writer outputs only the element text that
        // callers hand to XElement.Parse.
        xd.WriteTo(xw);
        return sw.ToString();
    }
    
    #region Private Static

    /// <summary>
    /// Maps a five-character uppercase serial prefix to an internal name and a display name;
    /// GetDaysLeft uses it only as a fallback.
    /// </summary>
    private static Dictionary<string, Tuple<string,string>> FeatureSerialPrefixLookup = new Dictionary<string, Tuple<string, string>>
    {
        {"QKT01", new Tuple<string, string>("live_panel","ZennoNia LivePanel")}
    };

    /// <summary>
    /// Keys are compared exactly and case-sensitively. Two spellings map to
    /// InvalidRegistrationData, and the call sites turn any string not listed here into
    /// UnknownError.
    /// </summary>
    private static Dictionary<string, ZennoNiaLrsError> ErrorLookup = new Dictionary<string, ZennoNiaLrsError>
    { 
        { "server_unavailable"              , ZennoNiaLrsError.ServerUnavailable },
        { "requires_legacy_registration"    , ZennoNiaLrsError.RequiresLegacyRegistration },
        { "no_active_license_for_serial"    , ZennoNiaLrsError.NoActiveLicenseForSerial },
        { "billing_failed_license_in_grace_period", ZennoNiaLrsError.GracePeriod },
        { "license_not_valid_for_device"    , ZennoNiaLrsError.LicenseNotValidForDevice },
        { "unknown_error"                   , ZennoNiaLrsError.UnknownError },
        { "license_expired_for_serial"      , ZennoNiaLrsError.SubscriptionExpired },
        { "reg_and_lic_created"             , ZennoNiaLrsError.RegAndLicCreated },
        { "invalid_registration_data"       , ZennoNiaLrsError.InvalidRegistrationData },        
        { "invalid registration data"       , ZennoNiaLrsError.InvalidRegistrationData },
        { "ok"                              , ZennoNiaLrsError.OK }
    };

    #endregion Private Static
   }
}
