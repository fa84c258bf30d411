// Stand-in for the app's backend API: the route table (paths relative to the config's ApiBaseUrl).
using System.Security.Cryptography;
using System.Text.Json.Nodes;

namespace RenneZo.Backend
{
    public partial class Api
    {
        public void Map(WebApplication app)
        {
            var open = app.MapGroup("/api");
            var g = app.MapGroup("/api").AddEndpointFilter(Authorize);
            Func<JsonObject, IResult> id = d => Str(d.Str("Id"));
            Func<JsonObject, IResult> text = d => Results.Text(d.Str("Id"));
            Func<JsonObject, IResult> self = d => Doc(d);
            void Save(RouteGroupBuilder group, string path, string collection, Func<JsonObject, IResult> reply, params string[] key)
            {
                group.MapPost(path, async (HttpContext c) =>
                {
                    return reply(Put(path, collection, await Body(c), key));
                });
            }
            void List(RouteGroupBuilder group, string path, string collection, string map)
            {
                group.MapGet(path, (HttpContext c) => Array(Find(c, collection, map)));
            }
            void One(RouteGroupBuilder group, string path, string collection, string map, Func<JsonObject> none = null)
            {
                group.MapGet(path, (HttpContext c) => Doc(Find(c, collection, map).LastOrDefault()?.Copy() ?? none?.Invoke()));
            }
            void Outbox(RouteGroupBuilder group, string path, string to, string subject, string body)
            {
                group.MapPost(path, async (HttpContext c) =>
                {
                    var d = Put(path, "sentMail", await Body(c));
                    foreach (var address in d.Get(to) is JsonArray ? d.Strs(to) : new[] { d.Str(to) })
                    {
                        Mail(address, d.Str(subject) != "" ? d.Str(subject) : subject, d.Str(body), path);
                    }
                    return Results.Text("Mail sent");
                });
            }
            void Multipart(RouteGroupBuilder group, string path, string collection, string urlField, Action<HttpContext, JsonObject> stored = null)
            {
                group.MapPost(path, async (HttpContext c) =>
                {
                    var (form, urls) = await Form(c);
                    if (urls.Count > 0)
                    {
                        form[urlField] = urls[0];
                        stored?.Invoke(c, form);
                    }
                    Put(path, collection, form);
                    return Str(urls.Count > 0 ? urls[0] : form.Str("Id"));
                });
            }
            app.MapGet("/files/{id}/{name}", (string id) => StoredFile(id) is JsonObject f
                ? Results.File(Convert.FromBase64String(f.Str("Data")), f.Str("ContentType") != "" ? f.Str("ContentType") : "application/octet-stream")
                : Results.NotFound());

            // The CDN's documents: an e-flyer's PDF is its stored template picture on one page; any other is a plain
            // one-page placeholder named after the file asked for.
            app.MapGet("/cdn/{**path}", (string path) => !path.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase) ? Results.NotFound()
                : Results.File(Flyer(path) ?? Pdf(Path.GetFileNameWithoutExtension(path) + " (placeholder)"), "application/pdf"));

            // Static content, from the data file beside the server.
            open.MapGet("content/{name}", (string name) => content[name] is JsonNode n ? Doc(n) : Results.NotFound());

            // Identity.
            open.MapPost("identity/register", async (HttpContext c) =>
            {
                var body = await Body(c);
                var user = (body.Get("AppUser") as JsonObject)?.Copy().AsObject();
                IResult Fail(string code, string description) => Doc(New(("succeeded", false),
                    ("errors", new JsonArray(New(("code", code), ("description", description))))));
                if (user == null || user.Str("email") == "" || body.Str("Password") == "")
                {
                    return Fail("InvalidUser", "Email and password are required.");
                }
                if (User(user.Str("email")) != null)
                {
                    return Fail("DuplicateEmail", $"Email '{user.Str("email")}' is already taken.");
                }
                if (user.Str("uId") == "")
                {
                    user["uId"] = Guid.NewGuid().ToString();
                }
                SetPassword(user, body.Str("Password"));
                S.Put("users", user);
                var reply = Token(user);
                reply["succeeded"] = true;
                reply["errors"] = new JsonArray();
                return Doc(reply);
            });
            open.MapPost("identity/login", async (HttpContext c) =>
            {
                var body = await Body(c);
                var name = new[] { "Email", "UserName", "EmailId", "Username" }.Select(f => body.Str(f)).FirstOrDefault(v => v != "") ?? "";
                var user = User(name);
                if (user == null || Hash(body.Str("Password"), user.Str("Salt")) != user.Str("PasswordHash"))
                {
                    return Results.BadRequest("Invalid email or password.");
                }
                return Doc(Token(user));
            });
            open.MapPost("identity/forgotpassword", (HttpContext c) =>
            {
                var user = User(Q(c, "email"));
                if (user == null)
                {
                    return Results.NotFound();
                }
                var code = RandomNumberGenerator.GetInt32(1000000).ToString("D6");
                user["ResetCode"] = code;
                user["ResetCodeExpires"] = DateTimeOffset.UtcNow.AddMinutes(15).ToString("o");
                S.Save();
                Mail(user.Str("email"), "Password reset", $"Your verification code is {code}. It expires in 15 minutes.", "forgotpassword");
                return Str($"A verification code has been sent to {user.Str("email")}.");
            });
            open.MapPost("identity/resetpassword", (HttpContext c) =>
            {
                var user = User(Q(c, "email"));
                if (user == null || user.Str("ResetCode") == "" || user.Str("ResetCode") != Q(c, "verificationCode")
                    || DateTimeOffset.Parse(user.Str("ResetCodeExpires")) < DateTimeOffset.UtcNow || Q(c, "newPassword") == "")
                {
                    return Results.Json(false);
                }
                SetPassword(user, Q(c, "newPassword"));
                user.Remove("ResetCode");
                user.Remove("ResetCodeExpires");
                S.Save();
                return Results.Json(true);
            });
            open.MapGet("identity/getuserid", (HttpContext c) => Str(User(Q(c, "email"))?.Str("uId")));

            // Profiles, registration, payments.
            g.MapGet("user/getuser/{userId?}", (HttpContext c, string userId) => Doc(Profile(userId ?? Q(c, "userId"))?.Copy()));
            open.MapPost("user/createuser", async (HttpContext c) =>
            {
                var d = await Body(c);
                var old = Profile(d.Str("Id"));
                foreach (var (role, detail, _) in Trials)
                {
                    // A trial's expiry date is the server's: a save keeps the stored one, and the role it was given with.
                    if (old?.Get(detail + ".TrialExpiryDate") is JsonNode date)
                    {
                        var part = d.Get(detail) as JsonObject ?? New();
                        d[detail] = part.Set("TrialExpiryDate", date.Copy());
                        if (old.Strs("Roles").Any(r => Json.Same(r, role)))
                        {
                            AddRole(d, role);
                        }
                    }
                }
                return self(Put("createuser", "profiles", d));
            });
            List(g, "user/getusers", "profiles", "userRole=Roles[]");
            List(g, "user/getmeltavangallery", "photosVideos", "userId=OwnerId,propertyId,listingId");
            g.MapPost("user/saveregistrationdetail", async (HttpContext c) =>
            {
                var d = await Body(c);
                var profile = Profile(d.Str("UserId"));
                foreach (var (role, detail, membership) in Trials.Where(t => profile != null && d.Bool($"MembershipDetail.{t.membership}.IsTrial")))
                {
                    // A trial membership gives the role until the trial's expiry date; a trial already started keeps its date.
                    AddRole(profile, role);
                    var part = profile.Get(detail) as JsonObject ?? New();
                    if (part.Str("TrialExpiryDate") == "")
                    {
                        part["TrialExpiryDate"] = DateTime.UtcNow.Date.Add(TrialLength).ToString("yyyy-MM-dd'T'HH:mm:ss'Z'");
                    }
                    profile[detail] = part;
                    d.Get("MembershipDetail." + membership).AsObject()["MembershipExpDate"] = part.Str("TrialExpiryDate");
                    S.Save();
                }
                return id(Put("saveregistrationdetail", "registrationDetails", d, "UserId"));
            });
            g.MapGet("user/downloadprofile", async (HttpContext c) =>
            {
                var name = Q(c, "fileName");
                var url = S.All("profiles").Select(p => p.Str("ProfilePicUrl")).LastOrDefault(u => name != "" && u.EndsWith("/" + name));
                if (url == null)
                {
                    return Results.NotFound();
                }
                using var http = new HttpClient();
                var reply = await http.GetAsync(url);
                return reply.IsSuccessStatusCode ? Results.File(await reply.Content.ReadAsByteArrayAsync(), "image/jpeg") : Results.NotFound();
            });
            g.MapGet("payment/getpaymentstatus", (HttpContext c) => Results.Json(S.All("payments").Any(p =>
                Json.Same(p.Str("UserId"), Q(c, "userId")) && Json.Same(p.Str("TxnType"), Q(c, "txnType"))
                && (Q(c, "txnMonth") is "" or "0" || p.Str("TxnMonth") == Q(c, "txnMonth"))
                && (Q(c, "txnYear") is "" or "0" || p.Str("TxnYear") == Q(c, "txnYear")))));
            g.MapPost("payment/savepaymentdetails/{userId}", async (HttpContext c, string userId) =>
                Doc(Put("savepaymentdetails", "paymentDetails", (await Body(c)).Set("UserId", userId), "UserId")));
            open.MapPost("payment/getpaymentdetails/{userId}", (string userId) =>
                Doc(S.All("paymentDetails").LastOrDefault(p => p.Str("UserId") == userId)?.Copy()));
            foreach (var path in new[] { "directsales/getachdetails", "directsales/getcreditcarddetails" })
            {
                // The stored numbers are answered as their last four digits (the app prints them after its own mask).
                g.MapGet(path, (HttpContext c) =>
                {
                    var d = Find(c, "payoutAccounts", "userId").LastOrDefault()?.Copy();
                    foreach (var (part, number) in new[] { ("CardDetails_DTO", "CardNumber"), ("BankAccountDetails_DTO", "BankAccountNumber") })
                    {
                        if (d?.Get(part) is JsonObject o && o.Str(number).Where(char.IsDigit).ToArray() is var digits && digits.Length > 4)
                        {
                            o[number] = new string(digits[^4..]);
                        }
                    }
                    return Doc(d);
                });
            }
            foreach (var (path, part) in new[] { ("directsales/saveachdetails", "BankAccountDetails_DTO"), ("directsales/saveccdetails", "CardDetails_DTO") })
            {
                // Each updates its own part of the user's payout document.
                g.MapPost(path, async (HttpContext c) =>
                {
                    var b = await Body(c);
                    var d = Live("payoutAccounts").LastOrDefault(p => Json.Same(p.Str("UserId"), b.Str("UserId"))) ?? New(("UserId", b.Str("UserId")));
                    return id(Put(path, "payoutAccounts", d.Set(part, b.Get(part)?.Copy()), "UserId"));
                });
            }

            // E-sign (the app asks with documentId "Contract" while it saves docType "Document", so the document is not compared).
            Save(g, "esign/saveesign", "esign", id, "OwnerId", "PropertyId");
            g.MapGet("esign/getesign", (HttpContext c) => Results.Json(Find(c, "esign", "ownerId,propertyId").Any()));

            // Mail.
            Outbox(g, "utility/savecontactus", "ToEmail", "Contact us", "Message");
            Outbox(g, "utility/sellertoagentcontactus", "ToEmail", "Message from a seller", "Message");
            Outbox(g, "utility/sendemail", "ToEmailAddresses", "Subject", "MailBody");

            // Pre-listing orders and media.
            g.MapPost("prelisting/savehomeinspection", async (HttpContext c) =>
            {
                var d = Put("savehomeinspection", "homeInspections", await Body(c), "PropertyId", "ListingId");
                ServiceRequests(d, "Home Inspector", "Home Inspection", "");
                return Str(d.Str("Id"));
            });
            g.MapPost("prelisting/savehomeinspectionownvendor", async (HttpContext c) =>
            {
                var b = await Body(c);
                var d = Put("savehomeinspectionownvendor", "homeInspections", b.Get("HomeInspection")?.Copy().AsObject() ?? New(), "PropertyId", "ListingId");
                ServiceRequests(d, "Home Inspector", "Home Inspection", "");
                var vendor = Put("savehomeinspectionownvendor", "ownVendors", (b.Get("UserOwnVendor")?.Copy().AsObject() ?? New()).Set("serviceDocId", d.Str("Id")));
                var owner = Profile(d.Str("OwnerId"));
                Mail(vendor.Str("contact.Email"), "Home inspection request", $"{vendor.Str("vendorName")}, {owner?.Str("FirstName")} {owner?.Str("LastName")} asks you for a home inspection of "
                    + $"{Line(Property(d.Str("PropertyId"))?.Get("Address"))}. Reply to {owner?.Str("Contact.Email")}.", "savehomeinspectionownvendor");
                return Str(d.Str("Id"));
            });
            Save(g, "prelisting/savesignage", "signage", id, "PropertyId", "ListingId");
            Save(g, "prelisting/savelockbox", "lockbox", id, "PropertyId", "ListingId");
            Save(g, "prelisting/savehirephotographer", "photographer", id, "PropertyId", "ListingId");
            g.MapPost("prelisting/savephotosandvideos", async (HttpContext c) =>
            {
                var d = c.Request.HasFormContentType ? (await Form(c)).form : await Body(c);
                return Str(Put("savephotosandvideos", "photosVideos", d, "OwnerId", "PropertyId", "ListingId").Str("Id"));
            });
            One(g, "prelisting/getphotosandvideos", "photosVideos", "ownerId,propertyId,listingId",
                () => New(("PhotoUrls", new JsonArray()), ("VideoUrls", new JsonArray())));
            Multipart(g, "prelisting/saveeflyertemplate", "eflyerTemplates", "eFlyerUrl", (c, form) =>
            {
                // The flyer shows the stored preview, and prints and mails the server's one-page PDF for it.
                if (S.All("eflyers").LastOrDefault(f => form.Str("eFlyerId") != "" && (f.Str("EFlyerId") == form.Str("eFlyerId") || f.Str("Id") == form.Str("eFlyerId"))) is JsonObject flyer)
                {
                    flyer["eFlyerUrl"] = form.Str("eFlyerUrl");
                    flyer["eFlyerPdfUrl"] = $"{c.Request.Scheme}://{c.Request.Host}/cdn/eflyer-{Uri.EscapeDataString(form.Str("eFlyerId"))}.pdf";
                }
            });
            Save(g, "prelisting/saveeflyer", "eflyers", id, "PropertyId", "ListingId");
            List(g, "prelisting/geteflyers", "eflyers", "listingId,propertyId");
            g.MapPost("prelisting/sendemaileflyers", async (HttpContext c) =>
            {
                var (form, _) = await Form(c);
                foreach (var to in form.Get("toEmailAddress") is JsonArray ? form.Strs("toEmailAddress") : new[] { form.Str("toEmailAddress") })
                {
                    var flyer = S.All("eflyers").LastOrDefault(f => f.Str("EFlyerId") == form.Str("eFlyerId") || f.Str("Id") == form.Str("eFlyerId"));
                    Mail(to, "A home for sale", flyer?.Str("eFlyerUrl") ?? "", "sendemaileflyers");
                }
                return Str("Mail sent");
            });
            g.MapPost("prelisting/savehomeImprovement", async (HttpContext c) =>
            {
                var d = Put("savehomeImprovement", "homeServices", await Body(c));
                ServiceRequests(d, d.Str("Type"), d.Str("Title"), d.Str("Description"));
                return Str(d.Str("Id"));
            });

            // Properties and postings.
            Func<string, Func<HttpContext, Task<IResult>>> saveProperty = collection => async c =>
            {
                var d = await Body(c);
                foreach (var f in new[] { "PropertyId", "ListingId" })
                {
                    if (d.Str(f) == "")
                    {
                        d[f] = Guid.NewGuid().ToString();
                    }
                }
                return Doc(Put("saveproperty", collection, d, "PropertyId"));
            };
            g.MapPost("property/saveproperty", saveProperty("properties"));
            g.MapPost("property/savesearchproperty", saveProperty("searchProperties"));
            One(g, "property/getpropertybyownerid", "properties", "ownerId,propertyId");
            One(g, "property/getpropertybyid", "properties", "Id,propertyId");
            // The user's properties and those searched through Find a Professional, each with its address as SearchResult (the pickers' text).
            g.MapGet("property/getuserproperties", (HttpContext c) => Array(Find(c, "properties", "userId=OwnerId").Concat(Find(c, "searchProperties", "userId=OwnerId"))
                .Select(p => p.Copy().AsObject().Set("SearchResult", p.Str("SearchResult") != "" ? p.Str("SearchResult") : Line(p.Get("Address"))))));
            g.MapPost("property/getpropertybyaddress", async (HttpContext c) =>
            {
                var a = await Body(c);
                return Array(S.All("properties").Where(p => new[] { "StreetAddress", "Apt", "City", "StateProvince", "ZipCode5" }
                    .All(f => a.Str(f).Trim() == "" && f != "Apt" || Json.Same(p.Str("Address." + f).Trim(), a.Str(f).Trim()))));
            });
            Multipart(g, "property/uploadpropertypic", "propertyPics", "Url");
            g.MapGet("property/propertyunlist", (HttpContext c) =>
            {
                foreach (var p in Find(c, "properties", "listingId,propertyId"))
                {
                    p["PropertyListingStatus"] = "INACTIVE";
                }
                S.Save();
                return Str("Unlisted");
            });
            open.MapGet("property/getpropertydetails", (HttpContext c) =>
            {
                var p = Q(c, "propertyId") + Q(c, "listingId") == "" ? null : Find(c, "properties", "listingId,propertyId").LastOrDefault();
                if (p == null)
                {
                    return Doc(null);
                }
                var favorite = Live("favorites").Any(f => f.Str("UserId") == Bearer(c) && f.Str("PropertyId") == p.Str("PropertyId"));
                return Doc(New(("PropertyId", p.Str("PropertyId")), ("ListingId", p.Get("ListingId")), ("ExternalListingId", p.Get("ExternalListingId")),
                    ("Address", p.Get("Address")), ("Price", p.Get("House.Price")), ("BedRooms", p.Get("House.BedRooms")), ("Baths", p.Get("House.Baths")),
                    ("FinishedSqFt", p.Get("House.FinishedSqFt")), ("Photos", Photos(p)), ("IsFavorite", favorite), ("AgentDetails", AgentDetails(p)),
                    ("AdditionalInfo", p.Get("AdditionalInfo")), ("SellerId", p.Str("OwnerId")), ("SellerAgentId", p.Get("AgentId"))));
            });
            List(g, "posting/getpostedproperty", "postings", "listingId,propertyId");
            g.MapPost("posting/postpropertytohomxit", async (HttpContext c) =>
            {
                var d = await Body(c);
                if (Live("postings").Any(p => p.Bool("IsActive") && p.Str("PropertyId") == d.Str("PropertyId") && p.Str("ListingId") == d.Str("ListingId")
                    && p.Str("PostingType") == d.Str("PostingType")))
                {
                    return Results.Text($"Property already posted for ListingId {d.Str("ListingId")}.", statusCode: 500);
                }
                d["IsActive"] = true;
                Put("postpropertytohomxit", "postings", d);
                if (Property(d.Str("PropertyId")) is JsonObject p)
                {
                    p["PropertyListingStatus"] = "ACTIVE";
                    p["ListDate"] = Now();
                    S.Save();
                }
                return Results.Text("Posted");
            });
            g.MapPost("posting/propertyunpost", async (HttpContext c) =>
            {
                var d = await Body(c);
                foreach (var p in Live("postings").Where(p => p.Str("PropertyId") == d.Str("PropertyId") && p.Str("ListingId") == d.Str("ListingId")))
                {
                    p["IsActive"] = false;
                }
                if (Property(d.Str("PropertyId")) is JsonObject property)
                {
                    property["PropertyListingStatus"] = "INACTIVE";
                }
                S.Save();
                return Results.Text("Unposted");
            });
            g.MapGet("posting/getmlspostingstatus", (HttpContext c) =>
            {
                var posting = Live("postings").LastOrDefault(p => p.Str("PropertyId") == Q(c, "propertyId") && (p.Str("OwnerId") == Q(c, "ownerId") || Q(c, "ownerId") == ""));
                return Str(posting == null ? null : posting.Bool("IsActive") ? "ACTIVE" : "INACTIVE");
            });
            g.MapPost("listing/postopenhouseinvites", async (HttpContext c) =>
            {
                var d = PutEvent("postopenhouseinvites", (await Body(c)).Set("IsEflyerLinked", Q(c, "isEflyerLinked")));
                // The open house also goes on the listing's property calendar, which the open-house calendar reads.
                S.Put("calendars", New(("EventId", d.Str("Id")), ("OwnerId", d.Str("UserId")), ("PropertyId", d.Str("PropertyId")), ("ListingId", d.Str("ListingId")),
                    ("PartitionKey", d.Str("PropertyId")), ("Type", d.Str("Type")), ("Description", d.Str("Description")), ("EventDate", d.Get("EventDate")),
                    ("StartTime", d.Get("StartTime")), ("EndTime", d.Get("EndTime"))), "EventId");
                Invite(d, "postopenhouseinvites");
                return Results.Text(d.Str("Id"));
            });

            // Home value (comparables and third-party values come from stored documents only).
            g.MapPost("homevalue/gethomevalue", async (HttpContext c) =>
            {
                var h = await Body(c);
                var center = Point(h, "Address.Latitude", "Address.Longitude");
                var miles = h.Num("MileRadius") ?? 5;
                bool Fits(JsonObject p) => Near(p, center, miles) && p.Str("PropertyId") != h.Str("PropertyId")
                    && (h.Num("NoOfBedRooms") is not > 0 || p.Num("House.BedRooms") == h.Num("NoOfBedRooms"))
                    && (h.Num("NoOfBaths") is not > 0 || p.Num("House.Baths") == h.Num("NoOfBaths"));
                var since = DateTime.UtcNow.AddMonths(-(int)(h.Num("NoOfMonths") ?? 12));
                var sold = S.All("soldProperties").Where(p => Fits(p) && (!DateTime.TryParse(p.Str("SoldDate"), out var date) || date >= since));
                var active = Live("properties").Where(p => Fits(p) && p.Str("PropertyListingStatus") == "ACTIVE");
                JsonNode Miles(JsonObject p) => center == null ? null : Search.Km(Point(p, "Address.Latitude", "Address.Longitude"), center) / 1.609344;
                return Doc(New(
                    ("ComparableProperties", new JsonArray(sold.Select(p => (JsonNode)New(("PropertyId", p.Str("PropertyId")), ("ListingId", p.Str("ListingId")),
                        ("ComparableAddress", p.Get("Address")?.Copy().AsObject().Set("ZipCode", p.Str("Address.ZipCode5"))), ("ComparableArea", p.Get("House.FinishedSqFt")),
                        ("ComparableBedRooms", p.Get("House.BedRooms")), ("ComparableBaths", p.Get("House.Baths")), ("ComparableSoldPrice", p.Get("SoldPrice")),
                        ("ComparableSoldDate", p.Get("SoldDate")), ("ComparableLatitude", p.Get("Address.Latitude")), ("ComparableLongitude", p.Get("Address.Longitude")),
                        ("ComparableDistance", Miles(p)))).ToArray())),
                    ("ActiveListings", new JsonArray(active.Select(p => (JsonNode)New(("PropertyId", p.Str("PropertyId")), ("ListingId", p.Str("ListingId")),
                        ("ListingAddress", $"{p.Str("Address.StreetAddress")}, {p.Str("Address.City")}, {p.Str("Address.StateProvince")} {p.Str("Address.ZipCode5")}"), ("ListingArea", p.Get("House.FinishedSqFt")), ("ListingDate", p.Get("ListDate")),
                        ("ListingPrice", p.Get("House.Price")))).ToArray()))));
            });
            Multipart(g, "homevalue/savehomevalueprice", "homeValuePrices", "Url");
            List(g, "homevalue/getpropertyhistory", "propertyHistory", "externalPropertyId");
            One(g, "homevalue/getfavmvalues", "favm", "externalPropertyId");

            // Offers: each answer in a thread is a new document under the thread's OriginalOfferId.
            JsonObject WithAddress(JsonObject offer)
            {
                if (offer != null && offer.Get("PropertyAddress") == null && Property(offer.Str("PropertyId")) is JsonObject p)
                {
                    offer["PropertyAddress"] = p.Get("Address")?.Copy();
                }
                return offer;
            }
            g.MapGet("offer/getoffers", (HttpContext c) => Array(Find(c, "offers", "listingId,propertyId").Where(o => o.Str("OfferStatus") != "pending"
                && (!Json.Same(Q(c, "userRole"), "BUYER") || Q(c, "userId") == ""
                    || new[] { "BuyerId", "BuyerAgentId", "SellerId", "SellerAgentId" }.Any(f => o.Str(f) == Q(c, "userId"))))
                .Select(o => WithAddress(o.Copy().AsObject()))));
            g.MapGet("offer/getofferdetails", (HttpContext c) => Doc(WithAddress(Live("offers").LastOrDefault(o => o.Str("Id") == Q(c, "offerId"))?.Copy().AsObject())));
            One(g, "offer/getmakeofferdetails", "offers", "listingId,propertyId,buyerId", () => new JsonObject());
            g.MapPost("offer/saveoffer", async (HttpContext c) =>
            {
                var d = await Body(c);
                var old = Live("offers").FirstOrDefault(o => d.Str("Id") != "" && o.Str("Id") == d.Str("Id"));
                if (old != null && old.Str("OfferStatus") != "pending")
                {
                    d["OriginalOfferId"] = old.Str("OriginalOfferId") != "" ? old.Str("OriginalOfferId") : old.Str("Id");
                    d.Remove("Id");
                }
                d["OfferStatus"] = "submitted";
                // The category the offer lists show is the offer's type in words ("CounterOffer" → "Counter Offer").
                d["OfferCategory"] = System.Text.RegularExpressions.Regex.Replace(d.Str("OfferType"), "(?<=[a-z])(?=[A-Z])", " ");
                Put("saveoffer", "offers", d);
                if (d.Str("OriginalOfferId") == "")
                {
                    d["OriginalOfferId"] = d.Str("Id");
                    S.Save();
                }
                return Results.Text(d.Str("Id"));
            });
            g.MapPost("offer/uploadofferdocs", async (HttpContext c) =>
            {
                var (form, urls) = await Form(c);
                var offer = Live("offers").FirstOrDefault(o => form.Str("OfferId") != "" && o.Str("Id") == form.Str("OfferId"));
                if (offer == null)
                {
                    offer = New(("OfferStatus", "pending"));
                    foreach (var f in new[] { "ListingId", "PropertyId", "BuyerId", "OfferBy", "OfferType", "SellerAgentId", "SellerId", "BuyerAgentId" })
                    {
                        offer[f] = form.Str(f);
                    }
                }
                foreach (var f in new[] { "PreApprovedUrl", "BuyerLetterUrl", "DetailedOfferLetterUrl" })
                {
                    if (form.Str("DeleteFileName") != "" && offer.Str(f) == form.Str("DeleteFileName"))
                    {
                        offer[f] = null;
                    }
                }
                if (urls.Count > 0 && form.Str("UploadingFileType") != "")
                {
                    offer[form.Str("UploadingFileType")] = urls[0];
                }
                return Doc(Put("uploadofferdocs", "offers", offer));
            });

            // Saved searches and favourites.
            Save(g, "filter/saveadvancedfilter", "filters", self, "UserId", "FilterName");
            List(g, "filter/getfilters", "filters", "userId,filterName");
            g.MapPost("filter/deletepropfilter", (HttpContext c) =>
            {
                var filters = Find(c, "filters", "userId,id").ToList();
                filters.ForEach(f => f["IsDeleted"] = true);
                S.Save();
                return filters.Count > 0 ? Results.Text("Deleted") : Results.NotFound();
            });
            g.MapPost("filter/removepropfilter", (HttpContext c) => Results.Text(S.Put("filterExclusions",
                New(("UserId", Q(c, "userId")), ("PropertyId", Q(c, "propertyId")), ("ExternalPropertyId", Q(c, "externalPropertyId"))),
                "UserId", "PropertyId", "ExternalPropertyId").Str("Id")));
            Save(g, "favorite/savefavorite", "favorites", self, "UserId", "PropertyId", "ListingId", "ExternalListingId");
            g.MapGet("favorite/getfavourites", (HttpContext c) => Array(Find(c, "favorites", "userId").Select(f =>
            {
                var p = Property(f.Str("PropertyId"));
                return New(("Id", f.Str("Id")), ("PropertyId", f.Str("PropertyId")), ("ListingId", f.Str("ListingId")),
                    ("ExternalListingId", f.Get("ExternalListingId")), ("IsFavorite", true), ("Address", p?.Get("Address")),
                    ("Price", p?.Get("House.Price")), ("BedRooms", p?.Get("House.BedRooms")), ("Baths", p?.Get("House.Baths")),
                    ("FinishedSqFt", p?.Get("House.FinishedSqFt")), ("PhotosUrls", p == null ? null : Photos(p)),
                    ("AgentDetails", p == null ? null : AgentDetails(p)), ("AdditionalInfo", p?.Get("AdditionalInfo")));
            })));

            // Agents, prospects and clients.
            g.MapPost("agent/createuserownagent", async (HttpContext c) =>
            {
                var d = Put("createuserownagent", "ownAgents", await Body(c));
                Mail(d.Str("AgentEmailId"), "You have been invited as an agent", $"{d.Str("AgentName")}, a client would like to work with you.", "createuserownagent");
                return Str(d.Str("Id"));
            });
            open.MapGet("agent/getagentslisttoengage", (HttpContext c) =>
            {
                var list = Live("userAgents").LastOrDefault(u => u.Str("UserId") == Q(c, "userId")
                    && u.Str("PropertyId") == Q(c, "propertyId") && u.Str("ListingId") == Q(c, "listingId"));
                var selected = list?.Strs("SelectedAgentIds").ToList() ?? new List<string>();
                var center = Point(New(("lat", Q(c, "latitude")), ("lng", Q(c, "longitude"))), "lat", "lng");
                var agents = Live("profiles").Where(p => p.Strs("Roles").Any(r => Json.Same(r, "AGENT"))
                    && (selected.Contains(p.Str("Id")) || Near(p, center, double.TryParse(Q(c, "mileRadius"), out var m) ? m : 5)));
                // The app reads the list at index 1 (the agents near the address, with the user's selection).
                return Doc(new JsonArray(New(("Id", null), ("AgentProfiles", new JsonArray())),
                    New(("Id", list?.Str("Id")), ("AgentProfiles", new JsonArray(agents.Select(a => (JsonNode)New(("UserProfileDTO", Agent(a)),
                        ("IsSelected", selected.Contains(a.Str("Id"))), ("IsAssigned", list?.Str("AssignedAgentId") == a.Str("Id")))).ToArray())))));
            });
            Save(g, "agent/taganagentshvverification", "userAgents", id, "UserId", "PropertyId", "ListingId");
            g.MapGet("prospect/getagentprospects", (HttpContext c) => Array(Live("userAgents")
                .Where(u => u.Strs("SelectedAgentIds").Contains(Q(c, "agentId")) && u.Str("AssignedAgentId") != Q(c, "agentId"))
                .Select(u => ProspectClient(u.Str("UserId"), u))));
            g.MapGet("prospect/getagentclients", (HttpContext c) => Array(Live("userAgents")
                .Where(u => u.Str("AssignedAgentId") == Q(c, "agentId")).Select(u => ProspectClient(u.Str("UserId"), u))));
            g.MapGet("prospect/getvendorprospects", (HttpContext c) => Array(Live("serviceRequests")
                .Where(r => r.Str("VendorId") == Q(c, "vendorId")).GroupBy(r => r.Str("ProspectId")).Select(r => ProspectClient(r.Key, r.Last()))));
            g.MapGet("prospect/getvendorclients", (HttpContext c) => Array(Live("invoices")
                .Where(i => i.Str("vendorId") == Q(c, "vendorId")).GroupBy(i => i.Str("clientId")).Select(i => ProspectClient(i.Key, i.Last()))));

            // Checklist and activity log.
            One(g, "checklist/getuserchecklist", "checklists", "listingId,partitionKey");
            Save(g, "checklist/saveuserchecklist", "checklists", text, "ListingId");
            List(g, "activity/getactivitiesbylistingid", "activityLog", "listingId,service,partitionKey");
            List(g, "activity/getactivitiesbyuserid", "activityLog", "userId");

            // Direct sales: the downline comes from invites and referrals; payouts and commissions are stored documents.
            g.MapGet("mlm/getgenealogyusers", (HttpContext c) =>
            {
                var me = Q(c, "id");
                var emails = Live("invites").Where(i => i.Str("InvitorUserId") == me).Select(i => i.Str("InvitedContact.Email").ToLowerInvariant()).ToList();
                var referred = S.All("registrationDetails").Where(r => r.Str("PersonalDetail.WhoReferredYou") == me).Select(r => r.Str("UserId")).ToList();
                return Array(Live("profiles").Where(p => p.Str("Id") != me && (emails.Contains(p.Str("Contact.Email").ToLowerInvariant()) || referred.Contains(p.Str("Id"))))
                    .Select(p => New(("Id", p.Str("Id")), ("Properties", New(("FirstName", new JsonArray(New(("Value", p.Str("FirstName"))))),
                        ("LastName", new JsonArray(New(("Value", p.Str("LastName"))))))))));
            });
            One(g, "mlm/getpayouts", "payouts", "userid=UserId,month=Month,year=Year");
            g.MapPost("mlm/getuseraggregatecommission", async (HttpContext c) =>
            {
                var r = await Body(c);
                return Doc(S.All("commissions").LastOrDefault(x => x.Str("userId") == r.Str("userId")
                    && x.Str("transactionMonth") == r.Str("TransactionMonth") && x.Str("transactionYear") == r.Str("TransactionYear"))?.Copy());
            });

            // Events and calendars.
            JsonNode Event(JsonObject e)
            {
                var booked = Profile(e.Str("BookedUserId"));
                var dto = New(("Id", e.Str("Id")), ("EventId", e.Str("Id")), ("Event", e), ("IsCancelled", e.Bool("IsDeleted")),
                    ("BookedUserFirstName", booked?.Str("FirstName")), ("BookedUserLastName", booked?.Str("LastName")));
                foreach (var f in new[] { "Type", "EventDate", "StartTime", "EndTime", "EventStartTime", "EventEndTime" })
                {
                    dto[f] = e.Get(f)?.Copy();
                }
                return dto;
            }
            JsonObject PutEvent(string route, JsonObject d)
            {
                // The app sends the day, the times as text and its time zone; the calendars read StartTime and EndTime, and the id as EventId.
                foreach (var (time, text) in new[] { ("StartTime", "EventStartTime"), ("EndTime", "EventEndTime") })
                {
                    if (At(d, text) is JsonNode at)
                    {
                        d[time] = at;
                    }
                }
                d["Id"] = d.Str("Id") != "" ? d.Str("Id") : Guid.NewGuid().ToString();
                d["EventId"] = d.Str("Id");
                return Put(route, "events", d);
            }
            void Invite(JsonObject e, string kind)
            {
                // Without a subject or message of its own, the mail says what the event is: its type, day and times, and the address.
                var address = e.Str("AddressDetails.StreetAddress") != "" ? e.Get("AddressDetails") : Property(e.Str("PropertyId"))?.Get("Address");
                var day = DateTime.TryParse(e.Str("EventDate"), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var date)
                    ? date.ToString("dddd, MMMM d, yyyy", System.Globalization.CultureInfo.InvariantCulture) : e.Str("EventDate");
                var what = $"{(e.Str("Type") != "" ? e.Str("Type") : "Event")} on {day}";
                var about = $"{what}, {e.Str("EventStartTime")} to {e.Str("EventEndTime")}{(address == null ? "" : ", at " + Line(address))}.";
                foreach (var to in e.Strs("MailRecipients"))
                {
                    Mail(to, e.Str("Subject") != "" ? e.Str("Subject") : what, e.Str("Description") != "" ? e.Str("Description") : about, kind);
                }
            }
            g.MapPost("event/saveevent", async (HttpContext c) =>
            {
                var d = PutEvent("saveevent", await Body(c));
                Invite(d, "saveevent");
                return Results.Text(d.Str("Id"));
            });
            g.MapGet("event/getevents", (HttpContext c) =>
            {
                var me = Q(c, "userId");
                var email = Profile(me)?.Str("Contact.Email") ?? "\n";
                return Array(Live("events").Where(e => e.Str("UserId") == me || e.Strs("AcceptedUserIds").Contains(me)
                    || e.Strs("MailRecipients").Any(r => r.Contains(email, StringComparison.OrdinalIgnoreCase))).Select(Event));
            });
            g.MapPost("event/acceptevent", (HttpContext c) =>
            {
                var e = Live("events").FirstOrDefault(x => x.Str("Id") == Q(c, "eventId"));
                if (e == null)
                {
                    return Results.NotFound();
                }
                e["AcceptedUserIds"] = new JsonArray(e.Strs("AcceptedUserIds").Append(Q(c, "userId")).Distinct().Select(v => (JsonNode)v).ToArray());
                S.Save();
                return Results.Text("Accepted");
            });
            g.MapPost("event/deleteevent", (HttpContext c) =>
            {
                var e = Live("events").FirstOrDefault(x => x.Str("Id") == Q(c, "Id"));
                if (e == null)
                {
                    return Results.NotFound();
                }
                e["IsDeleted"] = true;
                S.Save();
                return Str("Deleted");
            });
            g.MapPost("event/bookuserslot", async (HttpContext c) =>
            {
                var b = await Body(c);
                var e = Live("events").FirstOrDefault(x => x.Str("Id") == b.Str("EventId"));
                if (e == null || e.Str("BookedUserId") != "" && e.Str("BookedUserId") != b.Str("BookingUserId"))
                {
                    return Results.Conflict("This slot is not available.");
                }
                e["BookedUserId"] = b.Str("BookingUserId");
                e["BookedByRole"] = b.Str("BookedByRole");
                e["Description"] = b.Str("Description");
                e["Type"] = "Booked";
                S.Save();
                return Str("Booked");
            });
            g.MapGet("event/getavailableslotsbyuser", (HttpContext c) => Array(Find(c, "events", "userId").Select(Event)));
            g.MapGet("calendar/getavailableslots", (HttpContext c) => Array(Find(c, "calendars", "listingId,partitionKey").Select(s =>
            {
                var booked = Profile(s.Str("BookedUserId"));
                return New(("propertyCalendar", s), ("BookedUserFirstName", booked?.Str("FirstName")), ("BookedUserLastName", booked?.Str("LastName")));
            })));
            Save(g, "calendar/savepropertycalendar", "calendars", id);
            g.MapPost("calendar/bookaslot", async (HttpContext c) =>
            {
                var b = await Body(c);
                var slot = Live("calendars").FirstOrDefault(s => s.Str("Id") == b.Str("SlotId"));
                if (slot == null || Json.Same(slot.Str("Status"), "Booked"))
                {
                    return Results.Conflict("This slot is already booked.");
                }
                slot["Status"] = "Booked";
                slot["BookedUserId"] = b.Str("UserId");
                S.Save();
                return Str("Booked");
            });
            g.MapPost("calendar/deleteaslot", async (HttpContext c) =>
            {
                var b = await Body(c);
                var slot = Live("calendars").FirstOrDefault(s => s.Str("Id") == b.Str("SlotId"));
                if (slot == null)
                {
                    return Results.NotFound();
                }
                slot["IsDeleted"] = true;
                S.Save();
                return Str("Deleted");
            });

            // Invitations.
            open.MapGet("invite/getinviteedetails", (HttpContext c) =>
            {
                var i = Live("invites").LastOrDefault(x => Q(c, "inviteCode") != "" && x.Str("InviteCode") == Q(c, "inviteCode")
                    || Q(c, "email") != "" && Json.Same(x.Str("InvitedContact.Email"), Q(c, "email"))
                    || Q(c, "phone") != "" && x.Str("InvitedContact.Phone") == Q(c, "phone"));
                return Doc(i == null ? null : New(("InvitorUserId", i.Str("InvitorUserId")), ("InvitorEmail", i.Str("InvitorEmail")),
                    ("InvitorFirstName", i.Str("InvitorFirstName")), ("InvitorLastName", i.Str("InvitorLastName")), ("Invitees", new JsonArray(i.Copy()))));
            });
            open.MapGet("invite/getbyinvitecoderole", (HttpContext c) =>
            {
                var i = Live("invites").LastOrDefault(x => Q(c, "inviteCode") != "" && x.Str("InviteCode") == Q(c, "inviteCode"));
                return Doc(i == null ? null : New(("IsUserRegistered", User(i.Str("InvitedContact.Email")) != null), ("PersonalDetail", New(
                    ("CurrentRole", Q(c, "role")), ("Email", i.Str("InvitedContact.Email")), ("FirstName", i.Str("InvitedFirstName")),
                    ("LastName", i.Str("InvitedLastName")), ("WhoReferredYou", i.Str("InvitorUserId"))))));
            });
            List(g, "invite/getinvitors", "invites", "invitorUserId");
            g.MapPost("invite/sendmeltavaninvite", async (HttpContext c) =>
            {
                var dto = await Body(c);
                var invitees = (dto.Get("Invitees") as JsonArray)?.Select(n => n.AsObject()).ToList() ?? new List<JsonObject>();
                if (invitees.FirstOrDefault(i => User(i.Str("InvitedContact.Email")) != null) is JsonObject known)
                {
                    return Results.Text($"A user with email {known.Str("InvitedContact.Email")} already exists.");
                }
                var codes = new List<string>();
                foreach (var invitee in invitees)
                {
                    var i = invitee.Copy().AsObject();
                    foreach (var f in new[] { "InvitorUserId", "InvitorEmail", "InvitorFirstName", "InvitorLastName" })
                    {
                        if (i.Str(f) == "")
                        {
                            i[f] = dto.Str(f);
                        }
                    }
                    i["InviteCode"] = Convert.ToHexString(RandomNumberGenerator.GetBytes(4));
                    if (i.Str("InvitedDateTime") == "")
                    {
                        i["InvitedDateTime"] = Now();
                    }
                    Put("sendmeltavaninvite", "invites", i);
                    Mail(i.Str("InvitedContact.Email"), "You are invited", $"{i.Str("InvitorFirstName")} {i.Str("InvitorLastName")} invited you. Your invite code is {i.Str("InviteCode")}.", "sendmeltavaninvite");
                    codes.Add(i.Str("InviteCode"));
                }
                return Results.Text(string.Join(",", codes));
            });
            g.MapPost("invite/inviteothers", async (HttpContext c) =>
            {
                var d = Put("inviteothers", "inviteOthers", await Body(c));
                foreach (var to in d.Strs("mailRecipients"))
                {
                    Mail(to, "Join me on the app", d.Str("inviteDescription"), "inviteothers");
                }
                return Results.Text("true");
            });

            // Messages: a conversation per set of members (FromUserId and ToUserId of its messages).
            g.MapPost("communication/saveusermessages", async (HttpContext c) =>
            {
                var messages = (Store.Parse(await new StreamReader(c.Request.Body).ReadToEndAsync()) as JsonArray)?.Select(n => n.Copy().AsObject()).ToList();
                if (messages == null || messages.Count == 0)
                {
                    return Results.BadRequest();
                }
                var members = messages.SelectMany(m => new[] { m.Str("FromUserId"), m.Str("ToUserId") }).Where(m => m != "").Distinct().OrderBy(m => m).ToList();
                var given = messages[0].Str("UserConversationId");
                var conversation = Live("conversations").FirstOrDefault(x => given != "" ? x.Str("Id") == given : x.Strs("MemberIds").SequenceEqual(members))
                    ?? New(("MemberIds", new JsonArray(members.Select(m => (JsonNode)m).ToArray())), ("Members", new JsonArray(members.Select(m => Profile(m))
                        .Where(p => p != null).Select(p => (JsonNode)New(("Id", p.Str("Id")), ("Name", Name(p)),
                            ("ProfilePicUrl", p.Str("ProfilePicUrl")), ("Roles", p.Get("Roles")))).ToArray())));
                S.Put("conversations", conversation);
                foreach (var m in messages)
                {
                    m["UserConversationId"] = conversation.Str("Id");
                    if (m.Str("MessageDateTime") is "" or "0001-01-01T00:00:00")
                    {
                        m["MessageDateTime"] = Now();
                    }
                    S.Put("messages", m);
                }
                conversation["LastMessage"] = messages[^1].Str("Message");
                conversation["LastMessageDateTime"] = messages[^1].Str("MessageDateTime");
                conversation["DeletedFor"] = new JsonArray();
                S.Save();
                return Doc(conversation);
            });
            g.MapGet("communication/getuserconversations", (HttpContext c) => Array(Live("conversations")
                .Where(x => x.Strs("MemberIds").Contains(Q(c, "userId")) && !x.Strs("DeletedFor").Contains(Q(c, "userId"))).Select(x =>
                {
                    var copy = x.Copy().AsObject();
                    copy["Members"] = new JsonArray(copy["Members"].AsArray().Where(m => m.Str("Id") != Q(c, "userId")).Select(m => m.Copy()).ToArray());
                    return copy;
                })));
            List(g, "communication/getusermessages", "messages", "userConversationId");
            g.MapGet("communication/getmessagesbetweenusers", (HttpContext c) => Array(Live("messages").Where(m =>
                new[] { m.Str("FromUserId"), m.Str("ToUserId") }.OrderBy(x => x).SequenceEqual(new[] { Q(c, "loggedInUser"), Q(c, "communicateWith") }.OrderBy(x => x)))));
            g.MapPost("communication/deleteconversation", (HttpContext c) =>
            {
                var x = Live("conversations").FirstOrDefault(v => v.Str("Id") == Q(c, "userConversationId"));
                if (x == null)
                {
                    return Results.NotFound();
                }
                x["DeletedFor"] = new JsonArray(x.Strs("DeletedFor").Append(Q(c, "userId")).Distinct().Select(v => (JsonNode)v).ToArray());
                S.Save();
                return Str("Deleted");
            });

            // Vendors: service requests, quotes, media, invoices.
            g.MapPost("vendor/saveownvendor", async (HttpContext c) =>
            {
                var b = await Body(c);
                var service = Put("saveownvendor", "homeServices", b.Get("homeService")?.Copy().AsObject() ?? New());
                var vendor = b.Get("userOwnVendor")?.Copy().AsObject() ?? New();
                vendor["serviceDocId"] = service.Str("Id");
                Put("saveownvendor", "ownVendors", vendor);
                ServiceRequests(service, service.Str("Type"), service.Str("Title"), service.Str("Description"));
                Mail(vendor.Str("contact.Email"), $"Service request: {service.Str("Title")}", service.Str("Description"), "saveownvendor");
                return Str(service.Str("Id"));
            });
            Multipart(g, "vendor/saveownvendorform", "ownVendorForms", "Url");
            g.MapGet("vendor/gethomeservicesrequest", (HttpContext c) => Array(Find(c, "homeServices", "listingId,propertyId")
                .Select(h => h.Copy().AsObject().Set("HomeServiceId", h.Str("Id")).Set("RequestDate", h.Str("ActivityDate")))));
            g.MapGet("vendor/getvendorservicerequests", (HttpContext c) => Array(Find(c, "serviceRequests", "vendorId")
                .Select(r => New(("ServiceRequest", r), ("ProspectClient", ProspectClient(r.Str("ProspectId"), r)), ("ProspectContact", Profile(r.Str("ProspectId"))?.Get("Contact"))))));
            g.MapPost("vendor/deletevendorservicerequest", async (HttpContext c) =>
            {
                var b = await Body(c);
                var r = Live("serviceRequests").FirstOrDefault(x => x.Str("Id") == b.Str("Id"));
                if (r == null)
                {
                    return Results.NotFound();
                }
                r["IsDeleted"] = true;
                S.Save();
                return Str("Deleted");
            });
            open.MapGet("vendor/getvendors", (HttpContext c) =>
            {
                var agent = Json.Same(Q(c, "serviceName"), "Agent");
                var center = Point(New(("lat", Q(c, "latitude")), ("lng", Q(c, "longitude"))), "lat", "lng");
                var found = Live("profiles").Where(p => p.Strs("Roles").Any(r => Json.Same(r, agent ? "AGENT" : "VENDOR"))
                    && (agent || p.Strs("VendorDetail.Services").Any(s => Json.Same(s, Q(c, "serviceName"))))
                    && Near(p, center, double.TryParse(Q(c, "mileRadius"), out var m) ? m : 5, agent ? "Address" : Place(p)));
                return Array(!agent ? found : found.Select(Agent));
            });
            Save(g, "vendor/createvendorquote", "quotes", id);
            g.MapGet("vendor/getvendorquotes", (HttpContext c) => Array(Find(c, "quotes", "vendorId").Select(q =>
            {
                var p = Profile(q.Str("prospectId"));
                return q.Copy().AsObject().Set("quoteSubmittedDate", q.Str("quoteDate")).Set("Address", p?.Get("Address")?.Copy())
                    .Set("prospectContact", p?.Get("Contact")?.Copy()).Set("profilePicUrl", p?.Str("ProfilePicUrl"))
                    .Set("displayName", p?.Str("DisplayName")).Set("roles", p?.Get("Roles")?.Copy());
            })));
            g.MapGet("vendor/getquotesbyproperty", (HttpContext c) => Array(Find(c, "quotes", "listingId,propertyId,homeServiceId").Select(q =>
            {
                var v = Profile(q.Str("vendorId"));
                return q.Copy().AsObject().Set("quoteSubmittedDate", q.Str("quoteDate")).Set("displayName", v?.Str("DisplayName"))
                    .Set("profilePicUrl", v?.Str("ProfilePicUrl")).Set("contact", v?.Get("Contact")?.Copy()).Set("Address", v?.Get(Place(v))?.Copy());
            })));
            One(g, "vendor/getvendorphotosvideos", "vendorMedia", "vendorId", () => New(("photoUrls", new JsonArray()), ("videoUrls", new JsonArray())));
            Save(g, "vendor/savevendorphotosvideos", "vendorMedia", id, "vendorId");
            // A vendor's invoices carry its client; the seller's carry the vendor (the seller's pages show it as ProspectClient).
            Func<string, bool, Func<HttpContext, IResult>> invoices = (map, seller) => c => Array(Find(c, "invoices", map)
                .Select(i => New(("VendorInvoice", i), ("ProspectClient", seller ? VendorClient(i.Str("vendorId"), i) : ProspectClient(i.Str("clientId"), i)))));
            g.MapGet("vendor/getvendorinvoices", invoices("vendorId", false));
            g.MapGet("invoice/getinvoicesbyvendor", invoices("vendorId", false));
            g.MapGet("invoice/getinvoicesbyseller", invoices("propertyId,listingId", true));
            g.MapGet("invoice/getinvoicesbyproperty", invoices("listingId,propertyId,homeServiceId", true));
            Save(g, "invoice/createvendorinvoice", "invoices", text);
            g.MapGet("invoice/createinvoicenumber", (HttpContext c) =>
            {
                var counter = S.All("invoiceNumbers").FirstOrDefault(n => n.Str("VendorId") == Q(c, "vendorId")) ?? New(("VendorId", Q(c, "vendorId")), ("Last", 0));
                counter["Last"] = (int)(counter.Num("Last") ?? 0) + 1;
                S.Put("invoiceNumbers", counter);
                return Str($"INV-{counter.Num("Last"):0000}");
            });
            One(g, "invoice/gettaxamount", "taxRates", "ShipTo_State=State");
            g.MapGet("invoice/committaxamount", (HttpContext c) => Doc(S.Put("taxCommits",
                New(("InvoiceNumber", Q(c, "InvoiceNumber")), ("PriorTransactionId", Q(c, "PriorTransactionId")), ("CommittedDate", Now())))));
        }
    }
}
