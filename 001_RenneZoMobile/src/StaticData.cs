/*
 * Keeps three content records from local SQL storage in static fields, fetching each through
 * SQLClient<T>.Instance.Get() the first time it is read while its field is null. The shortcut
 * properties below read through those cached records, so the first shortcut access may trigger the
 * load. Assigning a record replaces the cached one, and assigning null makes the next read fetch
 * again.
 */
using RenneZo.Models;

namespace RenneZo.Mobile
{
    public class StaticData
    {
        private static StaticContent _staticContent
        {
            get; set;
        }
        private static HomeDetailsStaticContent _homeDetailsStaticContent
        {
            get; set;
        }
        private static HomeServiceStaticContent _homeServiceStaticContent
        {
            get; set;
        }

        public static StaticContent StaticContent
        {
            // A null result from Get is not kept, so each later read queries storage again until a
            // non-null record comes back.
            get => _staticContent != null ? _staticContent : (_staticContent = SQLClient<StaticContent>.Instance.Get());
            set => _staticContent = value;
        }

        public static HomeDetailsStaticContent HomeDetailsStaticContent
        {
            get => _homeDetailsStaticContent != null ? _homeDetailsStaticContent : (_homeDetailsStaticContent = SQLClient<HomeDetailsStaticContent>.Instance.Get());
            set => _homeDetailsStaticContent = value;
        }

        public static HowItWorks HowItWorks => StaticContent.HowItWorks;

        public static AboutUs AboutUs => StaticContent.Information.AboutUs;

        public static AgreementsPrivacy AgreementsPrivacy => StaticContent.Information.AgreementsPrivacy;

        public static Pricing Pricing => StaticContent.Information.Pricing;

        public static ContactUs ContactUs => StaticContent.Information.ContactUs;

        public static IndustryTrend IndustryTrend => StaticContent.Information.IndustryTrends;

        public static MoneyManagement MoneyManagement => StaticContent.Information.MoneyManagement;

        public static InformationalVideos InformationalVideos => StaticContent.Information.InformationalVideos;

        /// <summary>
        /// The null-conditional gives null instead of throwing when no home-details record could be
        /// loaded.
        /// </summary>
        public static RoomStatic RoomStatic => HomeDetailsStaticContent?.room;

        public static UtilitiesStatic UtilitiesStatic => HomeDetailsStaticContent?.utilities;

        public static BuildingStatic BuildingStatic => HomeDetailsStaticContent?.building;

        public static HomeServiceStaticContent HomeServiceStaticContent
        {
            get => _homeServiceStaticContent != null ? _homeServiceStaticContent : (_homeServiceStaticContent = SQLClient<HomeServiceStaticContent>.Instance.Get());
            set => _homeServiceStaticContent = value;
        }

        /// <summary>
        /// The stored text is pipe-delimited, so "a|b" becomes ["a", "b"]; the result is null when
        /// the record or its field is null.
        /// </summary>
        public static string[] ProfessionalsStaticData => HomeServiceStaticContent?.Professionals?.Split('|');

        public static string[] HomeImprovementStaticData => HomeServiceStaticContent?.HomeImprovement?.Split('|');
    }
}
