/*
 * Launcher activity that shows a themed splash screen, then starts MainActivity after half a
 * second with no transition animation and closes itself.
 */
using Android.App;
using Android.OS;

namespace RenneZo.Droid
{
    [Activity(Label = "MeltaVan", Theme = "@style/SplashTheme", Icon = "@mipmap/ic_launcher", MainLauncher = true, ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation)]
    public class SplashActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // A Handler created here posts to the current thread's looper, so the delayed start
            // runs on the UI thread 500 ms later.
            new Handler().PostDelayed(() =>
            {
                var intent = new Android.Content.Intent(this, typeof(MainActivity));
                StartActivity(intent);
                OverridePendingTransition(0, 0);
                // FinishAffinity closes this activity and the ones below it in the task, so
                // pressing back cannot return to the splash.
                FinishAffinity();
            }, 500);
        }
    }
}
