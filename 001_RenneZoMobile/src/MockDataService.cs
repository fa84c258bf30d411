/*
 * Fills local SQLClient<T> tables with fixed content built in the app rather than fetched from a
 * server. Each public method deserializes an embedded JSON document with Newtonsoft.Json, often
 * extends or replaces its lists with LocalizationResources strings, and then calls DeleteAll on
 * the matching SQLClient<T>.Instance table before inserting the result. The methods share no
 * fields and need no call order; the only shared state is those per-type tables, so calling a
 * method again replaces what its earlier call stored. Most methods catch any exception and pass it
 * to LogException, while GetFAQ, GetTestimonial and GetUserProfile have no try/catch. No method
 * awaits anything, so each runs to completion on the caller's thread before its Task is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZo.Mobile.AppResources;
using RenneZo.Models;
using Newtonsoft.Json;


namespace RenneZo.Mobile
{
    /// <summary>
    /// Implements IDataService from embedded JSON and localized resource strings only; none of the
    /// shown methods makes a network call or reads anything from BaseService.
    /// </summary>
    public class MockDataService : BaseService, IDataService
    {
        /// <summary>
        /// Builds the how-it-works, about-us, pricing, agreements, contact, trends,
        /// money-management and video content for the static pages, then persists it as one
        /// StaticContent record.
        /// </summary>
        public async Task GetItems()
        {
            // Any failure in deserializing, filling the lists or writing to the table ends up in
            // the catch at the bottom. Nothing is rethrown, so the returned Task completes
            // normally even when nothing was stored.
            try
            {
                // The embedded document supplies Id, culture, doc type, the pre-registration roles
                // list and the section objects under information, most of whose lists are empty.
                // The store metadata fields (_rid, _self, _etag and the rest) are parsed but never
                // copied into StaticContent below.
                AllStaticContent items = JsonConvert.DeserializeObject<AllStaticContent>(
                "{\"id\":\"AllStaticContentEnUs\",\"cultureInfo\":\"en-US\",\"docType\":\"staticContent\",\"howItWorks\":{\"categories\":[]},\"preRegistrationPage\":{\"roles\":[\"Seller\",\"Buyer\",\"Vendor\",\"Agent\",\"Neighbor\"]},\"termsAndConditions\":\"\",\"information\":{\"aboutUs\":{\"id\":\"AboutUs\",\"description\":\"AboutUs\",\"aboutUsList\":[]},\"agreementsPrivacy\":{\"id\":\"AgreementsPrivacy\",\"documentDetail\":[{\"documentTitle\":\"\",\"documentUrl\":\"\"}]},\"informationalVideos\":{\"id\":\"InformationalVideos\",\"videoDetail\":[{\"title\":\"Video Title One\",\"caption\":\"\",\"description\":\"\",\"videoUrl\":\"\"}]},\"pricing\":{\"id\":\"Pricing\",\"itemDetail\":[]},\"contactUs\":{\"id\":\"ContactUs\",\"itemDetail\":[{\"title\":\"Contact Us\",\"content\":\"\",\"phone\":\"(222) 555-1234\"}]},\"industryTrends\":{\"id\":\"IndustryTrend\",\"IndustryTrendList\":[]},\"moneyManagement\":{\"id\":\"MoneyManagement\",\"MoneyManagementList\":[]}},\"_rid\":\"ZTldAKkXlwALAAAAAAAAAA==\",\"_self\":\"dbs/ZTldAA==/colls/ZTldAKkXlwA=/docs/ZTldAKkXlwALAAAAAAAAAA==/\",\"_etag\":\"\\\"05006603-0000-0000-0000-5a20f3770000\\\"\",\"_attachments\":\"attachments/\",\"_ts\":1512108919}");

                // Null only when deserialization yields no object. In that case DeleteAll is never
                // reached, so whatever StaticContent an earlier call stored stays in the table.
                if(items != null)
                {
                    // Categories is appended to rather than replaced, so it must already be a
                    // non-null list; the embedded "categories":[] ensures that. Without it, Add
                    // would throw and the catch would log it with nothing stored. The five seller
                    // entries carry ShowSortOrder 1 to 5 in the order prelisting, listing, offers,
                    // closing, moving.
                    items.HowItWorks.Categories.Add(new Category()
                    {
                        CategoryId = LocalizationResources.prelisting,
                        SubTitle = LocalizationResources.howItWorksSubTitle,
                        Description = LocalizationResources.appOverviewSeller,
                        VideoImage = LocalizationResources.listingVideoImage,
                        VideoUrl = LocalizationResources.listingVideoUrl,
                        RoleType = Roles.SELLER,
                        ShowSortOrder = 1,
                        IconImageUrl = "ic_pre_listing.png"
                    });
                    // Second seller step. Its icon name differs from the first only in file name,
                    // and all seller entries share the same subtitle, video image and video URL.
                    items.HowItWorks.Categories.Add(new Category()
                    {
                        CategoryId = LocalizationResources.listing,
                        SubTitle = LocalizationResources.howItWorksSubTitle,
                        Description = LocalizationResources.appOverviewSeller,
                        VideoImage = LocalizationResources.listingVideoImage,
                        VideoUrl = LocalizationResources.listingVideoUrl,
                        RoleType = Roles.SELLER,
                        ShowSortOrder = 2,
                        IconImageUrl = "ic_Listing.png"
                    });
                    // Third seller step. The CategoryId offers is used again below for buyers and
                    // vendors, so CategoryId alone does not identify an entry; RoleType has to be
                    // checked as well.
                    items.HowItWorks.Categories.Add(new Category()
                    {
                        CategoryId = LocalizationResources.offers,
                        SubTitle = LocalizationResources.howItWorksSubTitle,
                        Description = LocalizationResources.appOverviewSeller,
                        VideoImage = LocalizationResources.listingVideoImage,
                        VideoUrl = LocalizationResources.listingVideoUrl,
                        RoleType = Roles.SELLER,
                        ShowSortOrder = 3,
                        IconImageUrl = "ic_offer.png"
                    });
                    // Fourth seller step. The CategoryId closing also appears for buyers and
                    // vendors, with a different icon file name for vendors.
                    items.HowItWorks.Categories.Add(new Category()
                    {
                        CategoryId = LocalizationResources.closing,
                        SubTitle = LocalizationResources.howItWorksSubTitle,
                        Description = LocalizationResources.appOverviewSeller,
                        VideoImage = LocalizationResources.listingVideoImage,
                        VideoUrl = LocalizationResources.listingVideoUrl,
                        RoleType = Roles.SELLER,
                        ShowSortOrder = 4,
                        IconImageUrl = "ic_Closing.png"
                    });
                    // Last seller step, ShowSortOrder 5. Appending here does not re-sort the list,
                    // so the stored order is plain insertion order.
                    items.HowItWorks.Categories.Add(new Category()
                    {
                        CategoryId = LocalizationResources.moving,
                        SubTitle = LocalizationResources.howItWorksSubTitle,
                        Description = LocalizationResources.appOverviewSeller,
                        VideoImage = LocalizationResources.listingVideoImage,
                        VideoUrl = LocalizationResources.listingVideoUrl,
                        RoleType = Roles.SELLER,
                        ShowSortOrder = 5,
                        IconImageUrl = "ic_Moving.png"
                    });
                    // The five buyer entries all carry ShowSortOrder 1 and share appOverviewBuyer
                    // as their description. This first one uses the same icon file as the seller
                    // prelisting entry.
                    items.HowItWorks.Categories.Add(new Category()
                    {
                        CategoryId = LocalizationResources.research,
                        SubTitle = LocalizationResources.howItWorksSubTitle,
                        Description = LocalizationResources.appOverviewBuyer,
                        VideoImage = LocalizationResources.listingVideoImage,
                        VideoUrl = LocalizationResources.listingVideoUrl,
                        RoleType = Roles.BUYER,
                        ShowSortOrder = 1,
                        IconImageUrl = "ic_pre_listing.png"
                    });
                    // Second buyer entry. Its ShowSortOrder of 1 matches the other buyer entries,
                    // so any ordering by that field alone treats all five buyer steps as equal.
                    items.HowItWorks.Categories.Add(new Category()
                    {
                        CategoryId = LocalizationResources.propertyInterests,
                        SubTitle = LocalizationResources.howItWorksSubTitle,
                        Description = LocalizationResources.appOverviewBuyer,
                        VideoImage = LocalizationResources.listingVideoImage,
                        VideoUrl = LocalizationResources.listingVideoUrl,
                        RoleType = Roles.BUYER,
                        ShowSortOrder = 1,
                        IconImageUrl = "ic_Listing.png"
                    });
                    // Buyer offers entry. It shares its CategoryId with the seller and vendor
                    // offers entries and is told apart only by RoleType.
                    items.HowItWorks.Categories.Add(new Category()
                    {
                        CategoryId = LocalizationResources.offers,
                        SubTitle = LocalizationResources.howItWorksSubTitle,
                        Description = LocalizationResources.appOverviewBuyer,
                        VideoImage = LocalizationResources.listingVideoImage,
                        VideoUrl = LocalizationResources.listingVideoUrl,
                        RoleType = Roles.BUYER,
                        ShowSortOrder = 1,
                        IconImageUrl = "ic_offer.png"
                    });
                    // Buyer closing entry, using the same icon file name as the seller closing
                    // entry.
                    items.HowItWorks.Categories.Add(new Category()
                    {
                        CategoryId = LocalizationResources.closing,
                        SubTitle = LocalizationResources.howItWorksSubTitle,
                        Description = LocalizationResources.appOverviewBuyer,
                        VideoImage = LocalizationResources.listingVideoImage,
                        VideoUrl = LocalizationResources.listingVideoUrl,
                        RoleType = Roles.BUYER,
                        ShowSortOrder = 1,
                        IconImageUrl = "ic_Closing.png"
                    });
                    // Last buyer entry. After it, the list holds ten entries, five per role, in
                    // insertion order.
                    items.HowItWorks.Categories.Add(new Category()
                    {
                        CategoryId = LocalizationResources.moving,
                        SubTitle = LocalizationResources.howItWorksSubTitle,
                        Description = LocalizationResources.appOverviewBuyer,
                        VideoImage = LocalizationResources.listingVideoImage,
                        VideoUrl = LocalizationResources.listingVideoUrl,
                        RoleType = Roles.BUYER,
                        ShowSortOrder = 1,
                        IconImageUrl = "ic_Moving.png"
                    });
                    // Start of three Roles.VENDOR entries: marketing, offers and closing, all with
                    // ShowSortOrder 1 and appOverviewVendor as their description.
                    items.HowItWorks.Categories.Add(new Category()
                    {
                        CategoryId = LocalizationResources.marketing,
                        SubTitle = LocalizationResources.howItWorksSubTitle,
                        Description = LocalizationResources.appOverviewVendor,
                        VideoImage = LocalizationResources.listingVideoImage,
                        VideoUrl = LocalizationResources.listingVideoUrl,
                        RoleType = Roles.VENDOR,
                        ShowSortOrder = 1,
                        IconImageUrl = "ic_marketing.png"
                    });
                    // Vendor offers entry. Its icon file name ic_offers.png is a different string
                    // from the ic_offer.png used by the seller and buyer offers entries.
                    items.HowItWorks.Categories.Add(new Category()
                    {
                        CategoryId = LocalizationResources.offers,
                        SubTitle = LocalizationResources.howItWorksSubTitle,
                        Description = LocalizationResources.appOverviewVendor,
                        VideoImage = LocalizationResources.listingVideoImage,
                        VideoUrl = LocalizationResources.listingVideoUrl,
                        RoleType = Roles.VENDOR,
                        ShowSortOrder = 1,
                        IconImageUrl = "ic_offers.png"
                    });
                    // Vendor closing entry. Its icon name ic_closing.png is a different string
                    // from ic_Closing.png used above.
                    items.HowItWorks.Categories.Add(new Category()
                    {
                        CategoryId = LocalizationResources.closing,
                        SubTitle = LocalizationResources.howItWorksSubTitle,
                        Description = LocalizationResources.appOverviewVendor,
                        VideoImage = LocalizationResources.listingVideoImage,
                        VideoUrl = LocalizationResources.listingVideoUrl,
                        RoleType = Roles.VENDOR,
                        ShowSortOrder = 1,
                        IconImageUrl = "ic_closing.png"
                    });
                    // Two entries tagged Roles.NEIGHBOR follow, so the finished list holds fifteen
                    // categories: five seller, five buyer, three vendor and two neighbor.
                    items.HowItWorks.Categories.Add(new Category()
                    {
                        CategoryId = LocalizationResources.neighborNetwork,
                        SubTitle = LocalizationResources.howItWorksSubTitle,
                        Description = LocalizationResources.appOverviewVendor,
                        VideoImage = LocalizationResources.listingVideoImage,
                        VideoUrl = LocalizationResources.listingVideoUrl,
                        RoleType = Roles.NEIGHBOR,
                        ShowSortOrder = 1,
                        IconImageUrl = "ic_offers.png"
                    });
                    // Final category. Each neighbor entry pairs its own CategoryId resource with
                    // an icon file name already used by a vendor entry.
                    items.HowItWorks.Categories.Add(new Category()
                    {
                        CategoryId = LocalizationResources.neighborInformation,
                        SubTitle = LocalizationResources.howItWorksSubTitle,
                        Description = LocalizationResources.appOverviewVendor,
                        VideoImage = LocalizationResources.listingVideoImage,
                        VideoUrl = LocalizationResources.listingVideoUrl,
                        RoleType = Roles.NEIGHBOR,
                        ShowSortOrder = 1,
                        IconImageUrl = "ic_closing.png"
                    });
                    // This assignment replaces the list deserialized from the JSON, so the stored
                    // AboutUsList always holds exactly these two entries whatever the document
                    // contained.
                    items.Information.AboutUs.AboutUsList = new List<AboutUsList>()
                    {
                        new AboutUsList()
                        {
                            // Id is an AboutType value rather than a string, so readers can pick
                            // the company and management entries by enum without relying on list
                            // position.
                            Id=AboutType.Company,
                            VideoUrl = LocalizationResources.companyVideoUrl,
                            VideoImage  = LocalizationResources.companyVideoImage,
                            Title = LocalizationResources.companyTitle,
                            Description = LocalizationResources.companyDescription,
                            SubTitle = LocalizationResources.companySubTitle
                        },
                        new AboutUsList()
                        {
                            Id=AboutType.Management,
                            VideoUrl  = LocalizationResources.teamVideoUrl,
                            VideoImage =  LocalizationResources.teamVideoImage,
                            Title = LocalizationResources.teamTitle,
                            Description = LocalizationResources.teamDescription,
                            SubTitle = LocalizationResources.teamSubTitle
                        }
                    };
                    // Replaces the empty pricing itemDetail from the JSON with three title/content
                    // pairs, each drawn from its own numbered resource pair.
                    items.Information.Pricing.ItemDetail = new List<ItemDetail>(new ItemDetail[]
                    {
                        new ItemDetail()
                        {
                            // Only Title and Content are set, so any other ItemDetail members keep
                            // their default values.
                            Title = LocalizationResources.pricing1Title,
                            Content = LocalizationResources.pricing1Description,
                        },
                        new ItemDetail()
                        {
                            Title = LocalizationResources.pricing2Title,
                            Content = LocalizationResources.pricing2Description,
                        },
                        new ItemDetail()
                        {
                            Title = LocalizationResources.pricing3Title,
                            Content = LocalizationResources.pricing3Description,
                        }
                    });

                    // Assigns five DocumentDetail entries to ItemDetail on the agreements section.
                    // Each gets only a Description from its own numbered resource.
                    items.Information.AgreementsPrivacy.ItemDetail = new List<DocumentDetail>(new DocumentDetail[]
                    {
                        new DocumentDetail()
                        {
                           
                            // The blank lines inside these initializers hold no member
                            // assignments, so no title or URL is set on any of the five documents.
                            Description = LocalizationResources.agreementDescription1,
                        },
                        new DocumentDetail()
                        {
                        
                            Description =  LocalizationResources.agreementDescription2,
                        },
                        new DocumentDetail()
                        {
                          
                            Description =  LocalizationResources.agreementDescription3,
                        },
                        new DocumentDetail()
                        {
                          
                            Description =  LocalizationResources.agreementDescription4,
                        },
                        new DocumentDetail()
                        {
                          
                            Description = LocalizationResources.agreementDescription5,
                        }
                    });

                    // Replaces the single contact entry parsed from the JSON with one whose title
                    // and phone come from localized resources. Content is set explicitly to an
                    // empty string rather than left at its default.
                    items.Information.ContactUs.ItemDetail = new List<ContactUsItemDetail>(new ContactUsItemDetail[]
                    {
                        new ContactUsItemDetail()
                        {
                            // The title and phone number are read from LocalizationResources, so
                            // they follow the current resource culture, not the en-US culture
                            // recorded in the JSON.
                            Title = LocalizationResources.phoneTitle,
                            Content = "",
                            Phone =  LocalizationResources.phoneNo,
                        }
                    });

                    // One industry-trends entry. It reuses the how-it-works subtitle and the
                    // shared listing video image and URL, and has its own title and description
                    // resources.
                    items.Information.IndustryTrends.IndustryTrendList = new List<ItemDetails>(new ItemDetails[]
                    {
                            new ItemDetails()
                             {
                                 // The object-initializer indentation here does not affect the
                                 // result; only the five assigned members are set.
                                 Title = LocalizationResources.industryTrends,
                                 SubTitle = LocalizationResources.howItWorksSubTitle,
                                 Description = LocalizationResources.industryTrendsDescription,
                                 VideoImage = LocalizationResources.listingVideoImage,
                                 VideoUrl = LocalizationResources.listingVideoUrl
                             }
                    });

                    // Four money-management entries with identical text, image and video. They
                    // differ only in Icon, which runs closing, offers, closing, closing in list
                    // order.
                    items.Information.MoneyManagement.MoneyManagementList = new List<MoneyManagementList>(new MoneyManagementList[]
                    {
                            new MoneyManagementList()
                             {
                                 // Title and Description use the same two resources in all four
                                 // entries, so the entries cannot be told apart by text.
                                 Title = LocalizationResources.moneyManagement,
                                 SubTitle = LocalizationResources.howItWorksSubTitle,
                                 Description = LocalizationResources.moneyManagementDescription,
                                 VideoImage = LocalizationResources.listingVideoImage,
                                 VideoUrl = LocalizationResources.listingVideoUrl,
                                 Icon = "ic_closing.png",
                             },
                             new MoneyManagementList()
                             {
                                Title = LocalizationResources.moneyManagement,
                                 SubTitle = LocalizationResources.howItWorksSubTitle,
                                 Description = LocalizationResources.moneyManagementDescription,
                                 VideoImage = LocalizationResources.listingVideoImage,
                                 VideoUrl = LocalizationResources.listingVideoUrl,
                                 Icon = "ic_offers.png",
                            },
                             new MoneyManagementList()
                             {
                                 Title = LocalizationResources.moneyManagement,
                                 SubTitle = LocalizationResources.howItWorksSubTitle,
                                 Description = LocalizationResources.moneyManagementDescription,
                                 VideoImage = LocalizationResources.listingVideoImage,
                                 VideoUrl = LocalizationResources.listingVideoUrl,
                                 Icon = "ic_closing.png",
                             },
                             new MoneyManagementList()
                             {
                                 Title = LocalizationResources.moneyManagement,
                                 SubTitle = LocalizationResources.howItWorksSubTitle,
                                 Description = LocalizationResources.moneyManagementDescription,
                                 VideoImage = LocalizationResources.listingVideoImage,
                                 VideoUrl = LocalizationResources.listingVideoUrl,
                                 Icon = "ic_closing.png",
                            }
                    });

                    // Replaces the single video parsed from the JSON with four entries. Their
                    // titles are the literal strings Video1 to Video4, not localized, while the
                    // caption and description come from the how-it-works resources.
                    items.Information.InformationalVideos.VideoDetail = new List<VideoDetail>(new VideoDetail[]
                    {
                        new VideoDetail()
                        {
                               // Each video gets an Icon as well as the shared listing video image
                               // and URL, so all four point at the same video.
                               Title = "Video1",
                               Caption = LocalizationResources.howItWorksSubTitle,
                               Description = LocalizationResources.howItWorksDescription,
                               VideoImage = LocalizationResources.listingVideoImage,
                               VideoUrl = LocalizationResources.listingVideoUrl,
                               Icon = "ic_video.png",
                        },
                            new VideoDetail()
                        {
                             Title = "Video2",
                             Caption = LocalizationResources.howItWorksSubTitle,
                             Description = LocalizationResources.howItWorksDescription,
                             VideoImage = LocalizationResources.listingVideoImage,
                             VideoUrl = LocalizationResources.listingVideoUrl,
                             Icon = "ic_video.png",
                        },
                            new VideoDetail()
                        {
                            Title = "Video3",
                             Caption = LocalizationResources.howItWorksSubTitle,
                             Description = LocalizationResources.howItWorksDescription,
                             VideoImage = LocalizationResources.listingVideoImage,
                             VideoUrl = LocalizationResources.listingVideoUrl,
                             Icon = "ic_video.png",
                        },
                            new VideoDetail()
                        {
                           Title = "Video4",
                             Caption = LocalizationResources.howItWorksSubTitle,
                             Description = LocalizationResources.howItWorksDescription,
                             VideoImage = LocalizationResources.listingVideoImage,
                             VideoUrl = LocalizationResources.listingVideoUrl,
                             Icon = "ic_video.png",
                        },
                    });
                    // Copies the filled-in sections of AllStaticContent into a StaticContent,
                    // which is the type written to the table. Fields not named here, including the
                    // store metadata, are not carried over.
                    var staticContent = new StaticContent()
                    {
                        Id = items.Id,
                        HowItWorks = items.HowItWorks,
                        CultureInfo = items.CultureInfo,
                        Doctype = items.Doctype,
                        Information = items.Information,
                        PreRegistrationPage = items.PreRegistrationPage,
                        TermsAndConditions = items.TermsAndConditions
                    };

                    // Clearing before the insert keeps the table to the single record written
                    // next. If Insert then throws, the delete has already run and the earlier
                    // record is not brought back.
                    SQLClient<StaticContent>.Instance.DeleteAll();
                    // Runs only on the non-null branch, after every list above has been built, so
                    // a failure while building leaves the table untouched.
                    SQLClient<StaticContent>.Instance.Insert(staticContent);
                }
            }
            catch (Exception ex)
            {
                // LogException is called as an extension on Exception. The error is logged and
                // swallowed, so callers cannot tell success from failure through the Task.
                ex.LogException();
            }
        }

        /// <summary>
        /// Stores the FAQ document as it is parsed, with no localization step, no null check and no
        /// try/catch. Because the method is async, an exception from deserialization or storage
        /// faults the returned Task instead of being thrown to the caller.
        /// </summary>
        public async Task GetFAQ()
        {
            // The embedded document carries two question/answer lists, faqList and libraryList,
            // plus top-level question and answer fields set to empty strings. The \n escapes are
            // in an ordinary C# string, so they reach the JSON text as real line breaks inside one
            // answer.
            FAQ items = JsonConvert.DeserializeObject<FAQ>("{\"id\":\"LibraryFAQEnUs1\",\"docType\":\"FAQ\",\"cultureInfo\":\"en-US\",\"faqList\":[{\"question\":\"What is RenneZo?\",\"answer\":\"RenneZo is the first end to end app platform to mobilize the entire eco-system around buying and selling a home.  It is a first app to streamline and simplify all of the people, products, services, documents, and workflow needed to buy and sell a home.  It is the first app platform to connect and support everyone: seller, buyer, agent, vendor, and neighbor.\"},{\"question\":\"Can a contractor put a Lien on your home if he signs a Lien Waiver\",\"answer\":\"Based upon the limited facts you state, maybe. Would need more information to say for sure.\"},{\"question\":\"What are some tips for hiring a pro?\",\"answer\":\"We want you to have a fantastic home improvement experience. Please take a moment to review our tips to help keep your project on track:\n\nConfirm whether licensing is required in your area for the work requested. Our license verification tools can help you validate pro licensing.\nAsk for proof of insurance and bonding so you’re covered in case of damage. Confirm your homeowner’s insurance requirements to see if you’re covered in the event something goes awry.\nRequest local referrals and see other work in person. Research other online review sites.\nGet a written, itemized contract and sign off on scope changes throughout the project. Be wary if you’re asked to put down a large cash deposit before a contract is signed and you haven’t vetted the pro.\nAlways go with your instincts. If something feels off, do not proceed. For more tips about hiring a pro, see our advice section here\"},{\"question\":\"What happens after I submit a project?\",\"answer\":\"After submitting your project, the details are shared with pros who provide the service you requested. Pros will connect with you by phone, text, or email to discuss project details, pricing, and schedule. Your project page on RenneZo  is where you can track the conversations, update the project status, and review the pro you hire.\"},{\"question\":\"Pros and Cons of Deed in Lieu v Foreclosure post Chapter 7 discharge\",\"answer\":\"Just make sure they do not,slip in that you are liable for any deficiency.\"},{\"question\":\"My driveway is technically a paper road, if I do all of the maintenance, can I claim this property?\",\"answer\":\"This is a complicated question that requires an experienced real estate attorney to derermine what your rights are\"},{\"question\":\"Is there any way byI can claim exemptiontaxcapital gain? \",\"answer\":\"Several optionsavailable for saving capital gains For example,the first place invest a residential house property or-flat to make investment so as to see that capital gainsexempted Likewiseif-person were to makeinvestment REC or NHAI bonds then also he enjoys complete exemption fromlong-term capital gain payable by him respectcapital gains due\"},{\"question\":\"What aredifferent waysinvesting commercial property?\",\"answer\":\"Therethree ways to invest commercial real estate - directly buy office space from-developerbuy sharesa commercial developer fromstock marketor invest a real estate fund focusedcommercial real estate Asquantuminvestment is usually huge,prospective buyer needs to take more informed decisions\"},{\"question\":\"What arefactors to keep mind while investing residential property for capital appreciation?\",\"answer\":\"The fundamental aimsany residential property investment should be to maximise yield as well as capital gainsto reducerisk as far as possible To illustraterenovatingembellishing-property makes it eligible for-higher rent,means maximised yield Property investment aimed at capital gains involves buying real estate cheapselling it at-higher ratethereby maximising ones ROI An astute investor will also buy-well-located property at-high price ifrental market is boomingsince this makes it possible to rent it out for as long as it takes price to rise again\"},{\"question\":\"What are risks involved residential property investment? \",\"answer\":\"The risk factor real estate investment lies the possibilitybuying at-higher pricehaving to sell at-lower one a depressed market It is also risky to try timemarket to discernbest time to invest Much like the stock marketit is impossible to predictpointlowest ebb the real estate market The danger delaying investment too long is two-fold - firstlyone may lose outthe best properties,secondly,market may pickaheadones predictionsmeaning thatlower rates may no longer be available\"},{\"question\":\"What exactly do we mean by-Free Hold flat What areadvantagesdisadvantagesif any?\",\"answer\":\"A freehold property flat is one there is-wholesole ownersownership is fullunconditionalthere is no lessor lessee involved \"}],\"libraryList\":[{\"question\":\"Acceptance\",\"answer\":\"The time at which an offer to purchase is accepted.  The fact that it was accepted must be relayed to the person that made an offer in order for all parties to be bound to the contract.\"},{\"question\":\"Ad Valorem Tax\",\"answer\":\"Charged by local government, this tax is based on the value of the property, as determined by the local government authorities.\"},{\"question\":\"Back-Up Contract\",\"answer\":\"A contract or offer that is in a secondary position to an already existing contract. This contract shall be elevated to the first position if some condition in the first contract is not met. If the first position contract is consummated, then the second contract is no longer in effect.\"},{\"question\":\"Balloon\",\"answer\":\"A mortgage where there are payments over a period of time but the final payment is a lump sum which is quite large, compared to the previous payments.\"},{\"question\":\"Bankruptcy\",\"answer\":\"A condition whereby the courts determine that a person’s indebtedness greatly exceeds their assets and payment of these debts is determined by the courts.\"},{\"question\":\"Cap\",\"answer\":\"A maximum allowable. For example, many adjustable rate mortgages have a maximum amount that the interest rate may increase over a certain time period.\"},{\"question\":\"Certificate of Title\",\"answer\":\"A statement verifying who has the rights and responsibilities of ownership in a property.  This may be ascertained by a public record search but does not guarantee that any other parties may not stake a claim to the property.  Title insurance protects against claims that may arise against the title.\"}],\"question\":\"\",\"answer\":\"\",\"_rid\":\"ZTldAKkXlwANAAAAAAAAAA==\",\"_self\":\"dbs/ZTldAA==/colls/ZTldAKkXlwA=/docs/ZTldAKkXlwANAAAAAAAAAA==/\",\"_etag\":\"\\\"02002618-0000-0000-0000-5a1f9c360000\\\"\",\"_attachments\":\"attachments/\",\"_ts\":1512021046}");
            // The same clear-then-insert order as the other methods. If Newtonsoft returns null
            // here, Insert receives null, because nothing checks it first.
            SQLClient<FAQ>.Instance.DeleteAll();
            SQLClient<FAQ>.Instance.Insert(items);
        }

        /// <summary>
        /// Parses a testimonial document whose itemsList is empty, then attaches a list built from
        /// localized resources before storing it. There is no try/catch, so failures fault the
        /// returned Task.
        /// </summary>
        public async Task GetTestimonial()
        {
            // The JSON contributes the id, doc type and culture. Its empty item list is replaced
            // below.
            Testimonials items = JsonConvert.DeserializeObject<Testimonials>("{\"id\":\"TestimonialEnUs1\",\"docType\":\"Testimonial\",\"cultureInfo\":\"en-US\",\"itemsList\":[],\"_rid\":\"ZTldAKkXlwAMAAAAAAAAAA==\",\"_self\":\"dbs/ZTldAA==/colls/ZTldAKkXlwA=/docs/ZTldAKkXlwAMAAAAAAAAAA==/\",\"_etag\":\"\\\"02001618-0000-0000-0000-5a1f9b220000\\\"\",\"_attachments\":\"attachments/\",\"_ts\":1512020770}");

            // Four testimonials. Each takes its page title, company, name, description, header,
            // caption and video URL from its own numbered resources and shares one video image
            // resource.
            List<TestimonialList> list = new List<TestimonialList>
            {
                new TestimonialList
                {
                     // PostedOn is computed from DateTime.Now when this method runs, so the stored
                     // dates move with each call. If it runs on day D, the four entries get D-2,
                     // D-1, D and D-5, so list order is not date order.
                     UserImage = "ic_about_as.png",
                    Title = LocalizationResources.testimonialsOnePageTitle,
                    UserCompany = LocalizationResources.testimonialsOneCompanyName,
                    UserName = LocalizationResources.testimonialsOneName,
                    Description = LocalizationResources.testimonialsOneDescription,
                    Header = LocalizationResources.testimonialsOneHeader,
                    Caption = LocalizationResources.testimonialsOneCaption,
                    VideoUrl = LocalizationResources.testimonialsOneVideoUrl,
                    VideoImage = LocalizationResources.testimonialsVideoImage,
                    PostedOn =  DateTime.Now.AddDays(-2)
                },
                new TestimonialList
                {
                    UserImage = "ic_team.png",
                    Title = LocalizationResources.testimonialsTwoPageTitle,
                    UserCompany = LocalizationResources.testimonialsTwoCompanyName,
                    UserName = LocalizationResources.testimonialsTwoName,
                    Description = LocalizationResources.testimonialsTwoDescription,
                    Header = LocalizationResources.testimonialsTwoHeader,
                    Caption = LocalizationResources.testimonialsTwoCaption,
                    VideoUrl = LocalizationResources.testimonialsTwoVideoUrl,
                    VideoImage = LocalizationResources.testimonialsVideoImage,
                    PostedOn =  DateTime.Now.AddDays(-1)
                },
                new TestimonialList
                {
                    UserImage = "ic_funding.png",
                    Title = LocalizationResources.testimonialsThreePageTitle,
                    UserCompany = LocalizationResources.testimonialsThreeCompanyName,
                    UserName = LocalizationResources.testimonialsThreeName,
                    Description = LocalizationResources.testimonialsThreeDescription,
                    Header = LocalizationResources.testimonialsThreeHeader,
                    Caption = LocalizationResources.testimonialsThreeCaption,
                    VideoUrl = LocalizationResources.testimonialsThreeVideoUrl,
                    VideoImage = LocalizationResources.testimonialsVideoImage,
                     PostedOn =  DateTime.Now
                },
                new TestimonialList
                {
                    UserImage = "ic_team.png",
                    Title = LocalizationResources.testimonialsFourPageTitle,
                    UserCompany = LocalizationResources.testimonialsFourCompanyName,
                    UserName = LocalizationResources.testimonialsFourName,
                    Description = LocalizationResources.testimonialsFourDescription,
                    Header = LocalizationResources.testimonialsFourHeader,
                    Caption = LocalizationResources.testimonialsFourCaption,
                    VideoUrl = LocalizationResources.testimonialsFourVideoUrl,
                    VideoImage = LocalizationResources.testimonialsVideoImage,
                    PostedOn =  DateTime.Now.AddDays(-5)
                }
            };
            // Assigned after deserialization, replacing whatever list the parsed object held, so
            // the stored record always has these four testimonials.
            items.TestimonialList = list;
            // Clears the Testimonials table and inserts the one record, so repeated calls
            // recompute PostedOn and replace the old dates.
            SQLClient<Testimonials>.Instance.DeleteAll();
            SQLClient<Testimonials>.Instance.Insert(items);
        }

        /// <summary>
        /// Stores a single UserProfile parsed from a claims-shaped JSON object. There is no
        /// localization step, no null check and no try/catch, so failures fault the returned Task.
        /// </summary>
        public async Task GetUserProfile()
        {
            // The keys follow the standard JWT claim names (exp, nbf, iat and auth_time in Unix
            // seconds, plus iss, sub and aud) alongside profile fields such as name parts, address
            // parts and an emails array. exp minus iat is 3600 seconds, one hour. The string is
            // built by + concatenation of constant literals, so it forms a single JSON text.
            UserProfile items = JsonConvert.DeserializeObject<UserProfile>(
            "{" +
"    \"exp\": 1513149917," +
"    \"nbf\": 1513146317," +
"    \"ver\": \"1.0\"," +
"" +
"    \"iss\": \"https://login.microsoftonline.com/<tenant-id>/v2.0/\"," +
"    \"sub\": \"<user-object-id>\"," +
"    \"aud\": \"<client-id>\"," +
"    \"iat\": 1513146317," +
"    \"auth_time\": 1513146317," +
"" +
"    \"oid\": \"<user-object-id>\"," +
"    \"family_name\": \"Doe\"," +
"    \"given_name\": \"Jane\"," +
"    \"name\": \"janedoe\"," +
"    \"postalCode\": \"00000\"," +
"    \"country\": \"Sampleland\"," +
"    \"state\": \"Samplestate\"," +
"    \"city\": \"Sampletown\"," +
"    \"streetAddress\": \"Sampletown\"," +
"    \"emails\": [" +
"        \"jane.doe@mail.example\"" +
"    ]," +
"    \"tfp\": \"B2C_1_SignUp\"" +
"}");
            // Replaces any stored profile with this one, so the table holds the same user every
            // time the method runs.
            SQLClient<UserProfile>.Instance.DeleteAll();
            SQLClient<UserProfile>.Instance.Insert(items);
        }

        /// <summary>
        /// Builds the option lists for home-detail pickers, grouped as room, utilities and
        /// building, and stores them as one HomeDetailsStaticContent.
        /// </summary>
        public async Task GetHomeDetailsItems()
        {
            try
            {
                // Every room, utilities and building field in the JSON is an empty string. Only
                // Id, CultureInfo and Doctype from the parsed object are used below.
                HomeDetailsStaticContent items = JsonConvert.DeserializeObject<HomeDetailsStaticContent>(
                "{\"id\":\"HomeDetailsEnUs1\",\"docType\":\"HomeDetails\",\"cultureInfo\":\"en-US\",\"room\":{\"appliances\":\"\",\"basement\":\"\",\"floorCovering\":\"\",\"rooms\":\"\",\"indoorFeatures\":\"\"},\"utilities\":{\"coolingType\":\"\",\"heatingType\":\"\",\"heatingFuel\":\"\",\"rooms\":\"\"},\"building\":{\"buildingAmenities\":\"\",\"architecturalStyle\":\"\",\"exterior\":\"\",\"floorNumber\":\"\",\"numberOfUnits\":\"\",\"outdoorAmenities\":\"\",\"parking\":\"\",\"roof\":\"\",\"view\":\"\"},\"_rid\":\"ZTldAKkXlwAMAAAAAAAAAA==\",\"_self\":\"dbs/ZTldAA==/colls/ZTldAKkXlwA=/docs/ZTldAKkXlwAMAAAAAAAAAA==/\",\"_etag\":\"\\\"02001618-0000-0000-0000-5a1f9b220000\\\"\",\"_attachments\":\"attachments/\",\"_ts\":1512020770}");                
                    // There is no null check. If deserialization returned null, reading items.Id
                    // throws a NullReferenceException, which the catch logs, and the table is left
                    // as it was. All option lists are replaced with LocalizationResources arrays,
                    // and utilities.Rooms reuses the same RoomsArray as room.Rooms.
                    var detailStaticContent = new HomeDetailsStaticContent
                    {
                        Id = items.Id,
                        CultureInfo = items.CultureInfo,
                        Doctype = items.Doctype,
                        room = new RoomStatic
                        {
                            Appliances = LocalizationResources.AppliancesArray,
                            Basement = LocalizationResources.BasementArray,
                            FloorCovering = LocalizationResources.FloorCoveringArray,
                            Rooms = LocalizationResources.RoomsArray,
                            IndoorFeatures = LocalizationResources.IndoorFeaturesArray
                        },
                        utilities = new UtilitiesStatic
                        {
                            CoolingType = LocalizationResources.CoolingTypeArray,
                            HeatingType = LocalizationResources.HeatingTypeArray,
                            HeatingFuel = LocalizationResources.HeatingFuelArray,
                            Rooms = LocalizationResources.RoomsArray
                        },
                        building = new BuildingStatic
                        {
                            BuildingAmenities = LocalizationResources.BuildingAmenitiesArray,
                            ArchitecturalStyle = LocalizationResources.ArchitecturalStyleArray,                               
                            Exterior = LocalizationResources.ExteriorArray,                               
                            OutdoorAmenities = LocalizationResources.OutdoorAmenitiesArray,                             
                            Parking = LocalizationResources.ParkingArray,
                            Roof = LocalizationResources.RoofArray,
                            View = LocalizationResources.ViewArray
                            
                        }
                    };

                    // Written only after the whole object has been built, so an exception while
                    // building leaves the earlier record in place.
                    SQLClient<HomeDetailsStaticContent>.Instance.DeleteAll();
                    SQLClient<HomeDetailsStaticContent>.Instance.Insert(detailStaticContent);
                
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Stores the home-service category lists. Two of them come from localized resources and
        /// three straight from the embedded JSON.
        /// </summary>
        public async Task GetHomeServicesItems()
        {
            try
            {
                // Each category value in the JSON is one string with names separated by '|'.
                // realEstate holds nine names and financial holds seven. The JSON text is split
                // over two literals joined with +, and the join point falls between fields, so the
                // result is one valid object.
                HomeServiceStaticContent items = JsonConvert.DeserializeObject<HomeServiceStaticContent>(
                  "{\"id\":\"HomeServicesEnUs1\",\"docType\":\"HomeServices\",\"cultureInfo\":\"en-US\",\"professionals\":\"Appraisers|Escrow|Lenders|Underwriter|Home Insurance|Title Insurance\",\"homeImprovement\":\"Home Inspector|Home Staging|Lawncare|Roof Repair|Electrician|Landscaping|Handyman|House Cleaning|Tiling & Flooring Services|Heating & Cooling Services|Plumbing|Construction Services|General Contracting|Painter|Carpentry|Interior Design|Moving Services|Pool and spa maintenance|Home Security\""
                      + ",\"realEstate\":\"RE Brokers|Transaction Coordinators|Lawyers|Title officers|Escrow Officers|Appraisers|Home Inspectors|Property Managers|Architects\",\"services\":\"Home Inspector|Home Staging|Lawncare|Roof Repair|Electrician|Landscaping|Handyman|House Cleaning|Tiling & Flooring Services|Heating & Cooling Services|Plumbing|Construction Services|General Contracting|Painter|Carpentry|Interior design|Moving Services|Pool and Spa Maintenance|Home Security\",\"financial\":\"Mortgage Brokers|Bankers|Accountants|Bookkeepers|Financial Planners|Money Managers|Insurance Agents\"}");

                    // Professionals and HomeImprovement take localized arrays in place of the JSON
                    // strings, while RealEstate, Financial and Services keep the parsed
                    // '|'-separated text. Because there is no null check, a null parse result
                    // throws on items.Id, which is caught and logged.
                    var serviceStaticContent = new HomeServiceStaticContent
                    {
                        Id = items.Id,
                        CultureInfo = items.CultureInfo,
                        Doctype = items.Doctype,
                        Professionals = LocalizationResources.professionalServicesArray,
                        HomeImprovement = LocalizationResources.homeImprovementServicesArray,
                        RealEstate = items.RealEstate,
                        Financial = items.Financial,
                        Services = items.Services
                    };

                    // The table is cleared only after the object is fully built, so a failure
                    // before this point leaves the earlier record in place.
                    SQLClient<HomeServiceStaticContent>.Instance.DeleteAll();
                    SQLClient<HomeServiceStaticContent>.Instance.Insert(serviceStaticContent);

            }
            catch (Exception ex)
            {
                ex.LogException();
            }

        }

        /// <summary>
        /// Loads the table that maps a service key such as saveproperty to a category, checklist
        /// item and readable activity name, and stores it as one row per mapping.
        /// </summary>
        public async Task GetUserActivityLogMappingItems()
        {
            try
            {
                // Twenty entries with ids "1" to "20" as strings. Entries 16, 17, 19 and 20 have a
                // null category. Entry 13 also carries an action field. Entry 18's activity name
                // contains a literal {OfferType} token that this method leaves as it is. The
                // verbatim string uses doubled quotes, so "" becomes one quote in the JSON text.
                List<UserActivityLogStaticContent> items = JsonConvert.DeserializeObject<List<UserActivityLogStaticContent>>(
                    @"[{
        ""id"": ""1"",
        ""category"": ""Pre-Listing"",
        ""checklistItem"": ""Home Detail"",
        ""service"": ""saveproperty"",
        ""activityName"": ""Added/Updated a property""
    },
    {
        ""id"": ""2"",
        ""category"": ""Pre-Listing"",
        ""checklistItem"": ""Home Detail"",
        ""service"": ""savehomedetails"",
        ""activityName"": ""Updated home detail""
    },
    {
        ""id"": ""3"",
        ""category"": ""Pre-Listing"",
        ""checklistItem"": ""Home Value"",
        ""service"": ""taganagentshvverification"",
        ""activityName"": ""Selected/Engaged agents.""
    },
    {
        ""id"": ""4"",
        ""category"": ""Pre-Listing"",
        ""checklistItem"": ""Home Inspection"",
        ""service"": ""savehomeinspection"",
        ""activityName"": ""Ordered Home Inspection.""
    },
    {
        ""id"": ""5"",
        ""category"": ""Pre-Listing"",
        ""checklistItem"": ""Signage"",
        ""service"": ""savesignage"",
        ""activityName"": ""Ordered Signage.""
    },
    {
        ""id"": ""6"",
        ""category"": ""Pre-Listing"",
        ""checklistItem"": ""Lockbox"",
        ""service"": ""savelockbox"",
        ""activityName"": ""Ordered Lockbox.""
    },
    {
        ""id"": ""7"",
        ""category"": ""Pre-Listing"",
        ""checklistItem"": ""Photos & Videos"",
        ""service"": ""savephotosandvideos"",
        ""activityName"": ""Uploaded Photos and Videos.""
    },
    {
        ""id"": ""8"",
        ""category"": ""Pre-Listing"",
        ""checklistItem"": ""Photos & Videos"",
        ""service"": ""savehirephotographer"",
        ""activityName"": ""Ordered Photographer services.""
    },
    {
        ""id"": ""9"",
        ""category"": ""Pre-Listing"",
        ""checklistItem"": ""Home Services"",
        ""service"": ""savehomeImprovement"",
        ""activityName"": ""Ordered Home Improvement.""
    },
    {
        ""id"": ""10"",
        ""category"": ""Pre-Listing"",
        ""checklistItem"": ""Home Services"",
        ""service"": ""saveprofessional"",
        ""activityName"": ""Ordered Professional services.""
    },
    {
        ""id"": ""11"",
        ""category"": ""Pre-Listing"",
        ""checklistItem"": ""E-Flyer"",
        ""service"": ""saveeflyer"",
        ""activityName"": ""Added/Updated EFlyer.""
    },
    {
        ""id"": ""12"",
        ""category"": ""Listing"",
        ""checklistItem"": ""Social Media Posting"",
        ""service"": ""savesocialmediaposting"",
        ""activityName"": ""Posted to Social Media.""
    },
    {
        ""id"": ""13"",
        ""category"": ""Listing"",
        ""checklistItem"": ""Open House"",
        ""service"": ""postopenhouseinvites"",
        ""action"": ""postopenhouseinvites"",
        ""activityName"": ""Sent Open House invite.""
    },
    {
        ""id"": ""14"",
        ""category"": ""Listing"",
        ""checklistItem"": ""RenneZo Posting"",
        ""service"": ""postpropertytohomxit"",
        ""activityName"": ""Posted property listing to RenneZo.""
    },
    {
        ""id"": ""15"",
        ""category"": ""Listing"",
        ""checklistItem"": ""RenneZo Posting"",
        ""service"": ""propertyunpost"",
        ""activityName"": ""Property unposted from RenneZo.""
    },
    {
        ""id"": ""16"",
        ""category"": null,
        ""checklistItem"": ""Select own Agent"",
        ""service"": ""createuserownagent"",
        ""activityName"": ""Sent invite to own agent.""
    },
    {
        ""id"": ""17"",
        ""category"": null,
        ""checklistItem"": ""Engage an Agent"",
        ""service"": ""assignagent"",
        ""activityName"": ""Engaged an agent.""
    },
    {
        ""id"": ""18"",
        ""category"": ""Offers"",
        ""checklistItem"": ""Offer"",
        ""service"": ""saveoffer"",
        ""activityName"": ""{OfferType} an offer.""
    },
    {
        ""id"": ""19"",
        ""category"": null,
        ""checklistItem"": ""Event"",
        ""service"": ""saveevent"",
        ""activityName"": ""Added an event.""
    },
    {
        ""id"": ""20"",
        ""category"": null,
        ""checklistItem"": ""Favorite"",
        ""service"": ""savefavorite"",
        ""activityName"": ""Added/ Removed favorite.""
    }
]");
                // Guards against a null parse result, so the existing mappings are cleared only
                // when there is a list to put in their place.
                if (items != null)
                {
                    // Clearing first stops rows from an earlier call from building up, because
                    // InsertAll would otherwise add the twenty rows again.
                    SQLClient<UserActivityLogStaticContent>.Instance.DeleteAll();
                    // InsertAll writes the whole list in one call, unlike the single-record Insert
                    // used elsewhere in this class.
                    SQLClient<UserActivityLogStaticContent>.Instance.InsertAll(items);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Deserializes into List&lt;UserActivityLogStaticContent&gt; and writes to the same table
        /// that GetUserActivityLogMappingItems fills. A non-null result here therefore replaces
        /// those activity mappings, and whichever of the two methods stores last decides the
        /// table's contents.
        /// </summary>
        public async Task GetAboutUsLinks()
        {
            try
            {
                // The element type and the target table are the same as in the activity-mapping
                // method above.
                List<UserActivityLogStaticContent> items = JsonConvert.DeserializeObject<List<UserActivityLogStaticContent>>(
                    @"");
                // The table is cleared only when a list was produced; otherwise its current rows
                // are kept.
                if (items != null)
                {
                    SQLClient<UserActivityLogStaticContent>.Instance.DeleteAll();
                    SQLClient<UserActivityLogStaticContent>.Instance.InsertAll(items);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Stores one EmailTemplate with a subject and an HTML body, replacing any earlier
        /// template.
        /// </summary>
        public async Task GetExternalEmailTemplates()
        {
            try
            {
                // The subject holds the numbered placeholder {0}, and the HTML body holds {0} to
                // {3}. This method stores them unfilled, and &nbsp; stays an HTML entity in the
                // text.
                EmailTemplate items = JsonConvert.DeserializeObject<EmailTemplate>(
                    @"{""subject"":""Interest in {0} on MeltaVan"",""description"":""<html><body><p>Dear {0},</p><p>Your listing has been reviewed in the MeltaVan app by a potential buyer.<br />Please register with the MeltaVan app to help this prospect contact you and take further actions with regard to this and other listings of yours<br /><br />Thank you,<br/>MeltaVan Team<br /><p>For more information, visit&nbsp;{1} or download the app at the {2} | {3}.</p></body></html>""}");

                // Nothing is deleted unless parsing produced an object, so a null result keeps the
                // stored template.
                if (items != null)
                {
                    SQLClient<EmailTemplate>.Instance.DeleteAll();
                    SQLClient<EmailTemplate>.Instance.Insert(items);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Stores one ConfigSettings record holding the environment type, storage, geocoding, API,
        /// CDN, search-index, form, tracking, license and deep-link settings the app reads from the
        /// table. The isLoader argument does not change what is stored.
        /// </summary>
        public async Task GetConfigSettings(bool isLoader = false)
        {
            try
            {
                // Keys are in PascalCase to match the property names. The \/ sequences are JSON
                // escapes that parse to a plain /, so the stored URLs contain ordinary slashes.
                ConfigSettings items = JsonConvert.DeserializeObject<ConfigSettings>(
                @"{""EnvironmentType"":""d"",""StorageAccount"":""homxitdev"",""StorageKey"":""<storage-key>"",""ContainerName"":"""",""FileStorageUrl"":""https:\/\/storage.example\/"",""AzureApiUrl"":""https:\/\/maps.google.com\/maps\/api\/geocode\/json?"",""AzureSubscriptionKey"":""<maps-api-key>"",""ApiBaseUrl"":""http:\/\/api.example\/api\/"",""CdnBaseUrl"":""https:\/\/cdn.example"",""SearchServiceName"":""homxitqa01"",""QueryApiKey"":""<search-query-key>"",""ListingIndex"":""property-listing-index-qa"",""UserProfileIndex"":""userprofile-index"",""zipLogixFormSSOUrl"":""https:\/\/qa.zipformonline.com\/corews\/ssologin.aspx?appKey=<zipform-app-key>&updTxn=false&openVw=true"",""ListHubTrackingUrl"":""http:\/\/tracking.listhub.net\/tracker"",""SyncfusionLicenseKey"":""<syncfusion-license-key>"", ""DeepLinkUrlBase"":""https:\/\/public.example\/""}");

                // A null parse result leaves the stored settings untouched, since DeleteAll sits
                // inside this branch.
                if (items != null)
                {
                    // Clearing before the insert keeps a single ConfigSettings row, so any lookup
                    // gets this one record.
                    SQLClient<ConfigSettings>.Instance.DeleteAll();
                    SQLClient<ConfigSettings>.Instance.Insert(items);
                }
            }
            catch (Exception ex)
            {
                // Parsing or storage errors are logged and swallowed, so the awaiting caller sees
                // success either way and the previous settings stay stored unless the delete
                // already ran.
                ex.LogException();
            }
        }
    }
}
