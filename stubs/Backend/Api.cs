// Stand-in for the app's backend API: the routes the app's services call, under /api/, over the document store.
using System.Security.Cryptography;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using SkiaSharp;

namespace RenneZo.Backend
{
    public partial class Api
    {
        public const string ListingIndex = "listings";
        public const string ProfileIndex = "userprofiles";
        readonly Store S;
        readonly JsonNode content;
        readonly TimeSpan tokenLife;

        public Api(Store store, JsonNode content, TimeSpan tokenLife)
        {
            S = store;
            this.content = content;
            this.tokenLife = tokenLife;
        }

        // ---- request and reply helpers

        static readonly JsonSerializerOptions Relaxed = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public static async Task<JsonObject> Body(HttpContext c)
        {
            return Store.Parse(await new StreamReader(c.Request.Body).ReadToEndAsync()) as JsonObject ?? new JsonObject(Store.Options);
        }

        public static IResult Doc(JsonNode node)
        {
            return Results.Text(node?.ToJsonString(Relaxed) ?? "null", "application/json");
        }

        /// <summary>
        /// A JSON string literal, for the services that deserialize a string.
        /// </summary>
        static IResult Str(string s)
        {
            return Doc(JsonValue.Create(s));
        }

        static IResult Array(IEnumerable<JsonNode> nodes)
        {
            return Doc(new JsonArray(nodes.Where(n => n != null).Select(n => n.Parent == null ? n : n.Copy()).ToArray()));
        }

        static string Q(HttpContext c, string name)
        {
            return c.Request.Query[name].ToString();
        }

        static string Me(HttpContext c)
        {
            return c.Items["user"] as string;
        }

        static JsonObject New(params (string name, JsonNode value)[] members)
        {
            var o = new JsonObject(Store.Options);
            foreach (var (name, value) in members)
            {
                o[name] = value?.Parent == null ? value : value.Copy();
            }
            return o;
        }

        static string Now()
        {
            return DateTime.UtcNow.ToString("o");
        }

        IEnumerable<JsonObject> Live(string collection)
        {
            return S.All(collection).Where(d => !d.Bool("IsDeleted"));
        }

        /// <summary>
        /// map: "param" or "param=Field" (a path; "Field[]" for an array that contains the value). Empty params match all.
        /// </summary>
        static bool Match(JsonObject doc, HttpContext c, string map)
        {
            foreach (var part in map.Split(',', StringSplitOptions.RemoveEmptyEntries))
            {
                var pair = part.Split('=');
                var value = Q(c, pair[0]);
                var field = pair.Length > 1 ? pair[1] : pair[0];
                if (value != "" && !(field.EndsWith("[]") ? doc.Strs(field[..^2]).Any(v => Json.Same(v, value)) : Json.Same(doc.Str(field), value)))
                {
                    return false;
                }
            }
            return true;
        }

        IEnumerable<JsonObject> Find(HttpContext c, string collection, string map)
        {
            return Live(collection).Where(d => Match(d, c, map));
        }

        /// <summary>
        /// Stores a document; one that names who did it (ActivityById) also goes into the activity log under its route's action name.
        /// </summary>
        JsonObject Put(string route, string collection, JsonObject doc, params string[] key)
        {
            S.Put(collection, doc, key);
            if (doc.Str("ActivityById") != "")
            {
                var service = route[(route.LastIndexOf('/') + 1)..].ToLowerInvariant();
                var mapping = (content["activitylogmapping"] as JsonArray)?.FirstOrDefault(m => Json.Same(m.Str("Service"), service));
                S.Put("activityLog", New(("UserId", doc.Str("ActivityById")), ("ActivityByRole", doc.Str("ActivityByRole")),
                    ("ActivityDate", doc.Str("ActivityDate") != "" ? doc.Str("ActivityDate") : Now()), ("OwnerId", doc.Str("OwnerId")),
                    ("PropertyId", doc.Str("PropertyId")), ("ListingId", doc.Str("ListingId")), ("PartitionKey", doc.Str("PartitionKey")),
                    ("Service", service), ("Category", mapping?.Str("Category")), ("ActivityName", mapping?.Str("ActivityName")),
                    ("DocumentId", doc.Str("Id"))));
            }
            return doc;
        }

        void Mail(string to, string subject, string body, string kind)
        {
            S.Put("outbox", New(("To", to), ("Subject", subject), ("Body", body), ("Kind", kind), ("Date", Now())));
        }

        /// <summary>
        /// A multipart form as a document (repeated fields become arrays); each file is kept and its URL listed.
        /// </summary>
        async Task<(JsonObject form, List<string> urls)> Form(HttpContext c)
        {
            var form = await c.Request.ReadFormAsync();
            var doc = new JsonObject(Store.Options);
            foreach (var f in form)
            {
                doc[f.Key] = f.Value.Count > 1 ? new JsonArray(f.Value.Select(v => (JsonNode)v).ToArray()) : f.Value.ToString();
            }
            var urls = new List<string>();
            foreach (var file in form.Files)
            {
                using var data = new MemoryStream();
                await file.CopyToAsync(data);
                var stored = S.Put("files", New(("Name", file.FileName), ("ContentType", file.ContentType), ("Data", Convert.ToBase64String(data.ToArray()))));
                urls.Add($"{c.Request.Scheme}://{c.Request.Host}/files/{stored.Str("Id")}/{Uri.EscapeDataString(file.FileName)}");
            }
            return (doc, urls);
        }

        JsonObject Profile(string id)
        {
            return id == "" ? null : S.All("profiles").LastOrDefault(p => Json.Same(p.Str("Id"), id));
        }

        JsonObject StoredFile(string id)
        {
            return S.All("files").FirstOrDefault(f => f.Str("Id") == id);
        }

        JsonObject Property(string propertyId)
        {
            return propertyId == "" ? null : S.All("properties").LastOrDefault(p => Json.Same(p.Str("PropertyId"), propertyId));
        }

        JsonObject ProspectClient(string userId, JsonNode from)
        {
            var p = Profile(userId);
            return p == null ? null : New(("UserId", userId), ("FirstName", p.Str("FirstName")), ("LastName", p.Str("LastName")),
                ("Contact", p.Get("Contact")), ("Address", p.Get("Address")), ("PhotoUrl", p.Str("ProfilePicUrl")),
                ("PropertyId", from?.Str("PropertyId")), ("ListingId", from?.Str("ListingId")),
                ("UserRole", from?.Str("UserRole") is string r && r != "" ? r : p.Strs("Roles").FirstOrDefault()));
        }

        /// <summary>
        /// A vendor as the seller's pages show it (in the ProspectClient shape), with the place it works from as Address.
        /// </summary>
        JsonObject VendorClient(string vendorId, JsonNode from)
        {
            var v = Profile(vendorId);
            return ProspectClient(vendorId, from)?.Set("Address", v.Get(Place(v))?.Copy());
        }

        static string Line(JsonNode address)
        {
            return $"{address.Str("StreetAddress")}, {address.Str("City")}, {address.Str("StateProvince")} {address.Str("ZipCode5")}";
        }

        static string Name(JsonNode profile)
        {
            return profile.Str("DisplayName") != "" ? profile.Str("DisplayName") : $"{profile.Str("FirstName")} {profile.Str("LastName")}";
        }

        /// <summary>
        /// A copy of an agent's profile whose VendorDetail holds what the vendor profile page reads: name,
        /// office (or profile) address, business reason and photo.
        /// </summary>
        static JsonObject Agent(JsonObject profile)
        {
            return profile.Copy().AsObject().Set("VendorDetail", New(("BusinessName", Name(profile)),
                ("BillingAddress", profile.Get("AgentDetail.Address") as JsonObject ?? profile.Get("Address")), ("BusinessProfile", profile.Get("AgentDetail.BusinessReason")),
                ("PhotoUrl", profile.Str("AgentDetail.BusinessPicUrl") != "" ? profile.Get("AgentDetail.BusinessPicUrl") : profile.Get("ProfilePicUrl"))));
        }

        JsonArray AgentDetails(JsonObject property)
        {
            var a = Profile(property.Str("AgentId"));
            return a == null ? new JsonArray() : new JsonArray(New(("ProfilePicUrl", a.Str("ProfilePicUrl")), ("Name", Name(a)),
                ("Email", a.Str("Contact.Email")), ("BrokerName", a.Str("AgentDetail.BrokerageFirm")), ("OfficePhone", a.Str("Contact.Phone"))));
        }

        JsonNode Photos(JsonObject property)
        {
            var own = property.Get("PhotosUrls") as JsonArray;
            var media = S.All("photosVideos").LastOrDefault(m => Json.Same(m.Str("PropertyId"), property.Str("PropertyId")));
            return own?.Count > 0 ? own : media?.Get("PhotoUrls") as JsonArray ?? new JsonArray();
        }

        static double[] Point(JsonNode doc, string latitude, string longitude)
        {
            var lat = doc?.Num(latitude);
            var lng = doc?.Num(longitude);
            return lat is double y && lng is double x && (x != 0 || y != 0) ? new[] { x, y } : null;
        }

        static bool Near(JsonNode doc, double[] center, double miles, string at = "Address")
        {
            var p = Point(doc, at + ".Latitude", at + ".Longitude");
            return center == null || p != null && Search.Km(p, center) <= miles * 1.609344;
        }

        /// <summary>
        /// Where a vendor works from: the billing address its profile page saves, else the profile's address.
        /// </summary>
        static string Place(JsonNode vendor)
        {
            return vendor?.Get("VendorDetail.BillingAddress") is JsonObject ? "VendorDetail.BillingAddress" : "Address";
        }

        /// <summary>
        /// A vendor's service request for each vendor the owner selected.
        /// </summary>
        void ServiceRequests(JsonObject doc, string type, string title, string description)
        {
            foreach (var vendorId in doc.Strs("SelectedVendorIds"))
            {
                S.Put("serviceRequests", New(("ServiceDocId", doc.Str("Id")), ("VendorId", vendorId), ("ProspectId", doc.Str("OwnerId")),
                    ("PropertyId", doc.Str("PropertyId")), ("ListingId", doc.Str("ListingId")), ("PartitionKey", doc.Str("PropertyId")),
                    ("ServiceType", type), ("ServiceTitle", title), ("ServiceDescription", description), ("Photos", doc.Get("Photos")),
                    ("requestDate", Now()), ("IsDeleted", false)), "ServiceDocId", "VendorId");
            }
        }

        /// <summary>
        /// An event's day (EventDate) at a time of day the app sends as text ("hh:mm tt"), in the event's time zone
        /// (a zone id or standard name; UTC when unknown), with its offset; null when the text doesn't parse.
        /// </summary>
        static JsonNode At(JsonObject e, string time)
        {
            var culture = System.Globalization.CultureInfo.InvariantCulture;
            if (!DateTime.TryParse(e.Str("EventDate"), culture, System.Globalization.DateTimeStyles.None, out var day)
                || !DateTime.TryParseExact(e.Str(time).Trim(), new[] { "hh:mm tt", "h:mm tt", "HH:mm" }, culture, System.Globalization.DateTimeStyles.None, out var t))
            {
                return null;
            }
            var local = DateTime.SpecifyKind(day.Date + t.TimeOfDay, DateTimeKind.Unspecified);
            var zone = TimeZoneInfo.TryFindSystemTimeZoneById(e.Str("TimeZone"), out var byId) ? byId
                : TimeZoneInfo.GetSystemTimeZones().FirstOrDefault(z => z.StandardName == e.Str("TimeZone")) ?? TimeZoneInfo.Utc;
            return new DateTimeOffset(local, zone.GetUtcOffset(local)).ToString("yyyy-MM-dd'T'HH:mm:sszzz", culture);
        }

        /// <summary>
        /// The PDF of e-flyer "eflyer-&lt;id&gt;.pdf": the template picture last stored for that flyer, scaled to fit
        /// one letter page with a margin; null when the path names no flyer or its picture can't be read.
        /// </summary>
        byte[] Flyer(string path)
        {
            var name = Path.GetFileNameWithoutExtension(path);
            var template = name.StartsWith("eflyer-") ? S.All("eflyerTemplates").LastOrDefault(t => t.Str("eFlyerId") == Uri.UnescapeDataString(name.Substring(7))) : null;
            var fileId = Uri.TryCreate(template?.Str("eFlyerUrl"), UriKind.Absolute, out var url) ? url.Segments.ElementAtOrDefault(2)?.TrimEnd('/') : null;
            var file = StoredFile(fileId);
            using var picture = file == null ? null : SKBitmap.Decode(Convert.FromBase64String(file.Str("Data")));
            if (picture == null)
            {
                return null;
            }
            using var pdf = new MemoryStream();
            using (var document = SKDocument.CreatePdf(pdf))
            {
                var canvas = document.BeginPage(612, 792);
                var scale = Math.Min(540f / picture.Width, 720f / picture.Height);
                var (width, height) = (picture.Width * scale, picture.Height * scale);
                canvas.DrawBitmap(picture, SKRect.Create((612 - width) / 2, (792 - height) / 2, width, height));
                document.EndPage();
                document.Close();
            }
            return pdf.ToArray();
        }

        /// <summary>
        /// A plain one-page PDF that shows one line of text (ASCII; other characters become '?').
        /// </summary>
        static byte[] Pdf(string line)
        {
            var text = new string(line.Select(ch => ch is >= ' ' and <= '~' ? ch : '?').ToArray()).Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
            var content = $"BT /F1 24 Tf 72 700 Td ({text}) Tj ET";
            var objects = new[] { "<< /Type /Catalog /Pages 2 0 R >>", "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 612 792] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>", $"<< /Length {content.Length} >>\nstream\n{content}\nendstream" };
            var pdf = new System.Text.StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (var i = 0; i < objects.Length; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
            }
            var xref = pdf.Length;
            pdf.Append($"xref\n0 {objects.Length + 1}\n0000000000 65535 f \n");
            offsets.ForEach(o => pdf.Append($"{o:D10} 00000 n \n"));
            pdf.Append($"trailer\n<< /Size {objects.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            return System.Text.Encoding.ASCII.GetBytes(pdf.ToString());
        }

        /// <summary>
        /// The length of the free trial a registration starts; fixed (the README states it).
        /// </summary>
        public static readonly TimeSpan TrialLength = TimeSpan.FromDays(30);

        /// <summary>
        /// Per trial role: the profile's role name, its detail and the registration's membership detail.
        /// </summary>
        static readonly (string role, string detail, string membership)[] Trials =
            { ("VENDOR", "VendorDetail", "VendorMembershipDetail"), ("AGENT", "AgentDetail", "AgentMembershipDetail"), ("MLM", "MLMDetails", "MLMMembershipDetail") };

        static void AddRole(JsonObject profile, string role)
        {
            if (!profile.Strs("Roles").Any(r => Json.Same(r, role)))
            {
                profile["Roles"] = new JsonArray(profile.Strs("Roles").Append(role).Select(r => (JsonNode)r).ToArray());
            }
        }

        // ---- identity

        static string Hash(string password, string salt)
        {
            return Convert.ToBase64String(Rfc2898DeriveBytes.Pbkdf2(password, Convert.FromBase64String(salt), 10000, HashAlgorithmName.SHA256, 32));
        }

        JsonObject User(string email)
        {
            return email == "" ? null : S.All("users").FirstOrDefault(u => Json.Same(u.Str("email"), email) || Json.Same(u.Str("userName"), email));
        }

        JsonObject Token(JsonObject user)
        {
            var token = Convert.ToBase64String(RandomNumberGenerator.GetBytes(32)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
            S.Put("tokens", New(("Token", token), ("UserId", user.Str("uId")), ("Expires", DateTimeOffset.UtcNow.Add(tokenLife).ToString("o"))));
            return New(("auth_token", token), ("id", user.Str("uId")), ("expires_in", (int)tokenLife.TotalSeconds));
        }

        void SetPassword(JsonObject user, string password)
        {
            var salt = Convert.ToBase64String(RandomNumberGenerator.GetBytes(16));
            user["Salt"] = salt;
            user["PasswordHash"] = Hash(password, salt);
        }

        /// <summary>
        /// The user id of the request's Bearer token; null for a missing, unknown or expired token.
        /// </summary>
        string Bearer(HttpContext c)
        {
            var header = c.Request.Headers.Authorization.ToString();
            var token = header.StartsWith("Bearer ") ? header[7..].Trim() : "";
            var found = S.All("tokens").FirstOrDefault(t => token != "" && t.Str("Token") == token);
            return found == null || DateTimeOffset.Parse(found.Str("Expires")) < DateTimeOffset.UtcNow ? null : found.Str("UserId");
        }

        /// <summary>
        /// 401 for a missing, unknown or expired Bearer token; otherwise the token's user id goes into Items["user"].
        /// </summary>
        async ValueTask<object> Authorize(EndpointFilterInvocationContext context, EndpointFilterDelegate next)
        {
            if (Bearer(context.HttpContext) is not string user)
            {
                return Results.StatusCode(401);
            }
            context.HttpContext.Items["user"] = user;
            return await next(context);
        }

        // ---- search and geocoder sources

        /// <summary>
        /// The documents of a search index: stored properties as listings, stored profiles as user profiles.
        /// </summary>
        public IEnumerable<JsonObject> IndexDocs(string index)
        {
            if (index == ProfileIndex)
            {
                return S.All("profiles").Select(p => New(("id", p.Str("Id")), ("emailId", p.Str("Contact.Email").ToLowerInvariant()),
                    ("firstName", p.Str("FirstName")), ("lastName", p.Str("LastName")), ("displayName", p.Str("DisplayName")),
                    ("roles", p.Get("Roles")), ("profilePicUrl", p.Str("ProfilePicUrl"))));
            }
            if (index != ListingIndex)
            {
                return null;
            }
            JsonNode Number(JsonNode d, string path) => d.Num(path) is double n ? n : null;
            return S.All("properties").Select(p =>
            {
                var point = Point(p, "Address.Latitude", "Address.Longitude");
                var photos = Photos(p);
                return New(("id", p.Str("PropertyId")), ("propertyId", p.Str("PropertyId")), ("listingId", p.Str("ListingId")),
                    ("externalListingId", p.Get("ExternalListingId")), ("addressLine", p.Str("Address.StreetAddress").ToUpperInvariant()),
                    ("apt", p.Str("Address.Apt")), ("city", p.Str("Address.City").ToUpperInvariant()), ("stateProvince", p.Str("Address.StateProvince")),
                    ("zipCode5", p.Str("Address.ZipCode5")), ("price", Number(p, "House.Price")), ("bedRooms", Number(p, "House.BedRooms")),
                    ("baths", Number(p, "House.Baths")), ("finishedSqFt", Number(p, "House.FinishedSqFt")), ("lotSizeSqFt", Number(p, "House.LotSize")),
                    ("yearBuilt", Number(p, "House.YearBuilt")), ("homeType", p.Get("House.HomeType")), ("monthlyHoaDues", Number(p, "House.MonthlyHoaDues")),
                    ("listDate", p.Get("ListDate")), ("propertyListingStatus", p.Get("PropertyListingStatus")), ("isRental", false),
                    ("sourceChangeIndicator", "A"), ("parking", p.Get("Building.Parking")), ("view", p.Get("Building.View")),
                    ("outdoorAmenities", p.Get("Building.OutdoorAmenities")), ("photoUrls", photos),
                    ("mainPicUrl", p.Str("MainPicUrl") != "" ? p.Str("MainPicUrl") : photos.AsArray().FirstOrDefault()?.GetValue<string>()),
                    ("location", point == null ? null : New(("type", "Point"), ("coordinates", new JsonArray(point[0], point[1])))));
            });
        }

        /// <summary>
        /// Google-format geocoding over the stored addresses that carry coordinates (addresses, properties, profiles).
        /// </summary>
        public JsonObject Geocode(string address)
        {
            static List<string> Words(string s) => Regex.Matches(s.ToLowerInvariant(), @"[\p{L}\p{N}]+").Select(m => m.Value).ToList();
            var q = Words(address);
            var known = S.All("addresses").Concat(S.All("properties").Concat(S.All("profiles")).Select(d => d.Get("Address") as JsonObject))
                .Where(a => a != null && Point(a, "Latitude", "Longitude") != null).ToList();
            bool In(string part) => Words(part) is var words && words.Count > 0 && words.All(q.Contains);
            bool Located(JsonObject a) => q.Contains(a.Str("ZipCode5")) || In(a.Str("City"));
            // A stored street in its zip or city; else the zip the address contains; else its city and state (one result each).
            var matches = new (Func<JsonObject, bool> match, Func<JsonObject, string> key)[]
            {
                (a => In(a.Str("StreetAddress")) && Located(a), a => a.Str("Latitude") + "," + a.Str("Longitude")),
                (a => a.Str("ZipCode5") != "" && q.Contains(a.Str("ZipCode5")), a => a.Str("ZipCode5")),
                (a => In(a.Str("City")) && In(a.Str("StateProvince")), a => (a.Str("City") + "," + a.Str("StateProvince")).ToLowerInvariant()),
            }.Select(m => known.Where(m.match).GroupBy(m.key).Select(g => g.First()).ToList()).FirstOrDefault(found => found.Count > 0) ?? new List<JsonObject>();
            var results = matches
                .Select(a => (JsonNode)New(("formatted_address", Line(a)),
                    ("geometry", New(("location", New(("lat", a.Num("Latitude")), ("lng", a.Num("Longitude")))))),
                    ("address_components", new JsonArray(
                        New(("long_name", a.Str("City")), ("short_name", a.Str("City")), ("types", new JsonArray("locality", "political"))),
                        New(("long_name", a.Str("StateProvince")), ("short_name", a.Str("StateProvince")), ("types", new JsonArray("administrative_area_level_1", "political"))),
                        New(("long_name", a.Str("ZipCode5")), ("short_name", a.Str("ZipCode5")), ("types", new JsonArray("postal_code"))))))).ToArray();
            // Google's geocoder also answers with statuses such as INVALID_REQUEST or
            // REQUEST_DENIED, while this one gives only OK or ZERO_RESULTS, so an empty address
            // gets ZERO_RESULTS.
            return New(("results", new JsonArray(results)), ("status", results.Length > 0 ? "OK" : "ZERO_RESULTS"));
        }
    }
}
