// Stand-in for SlideOverKit (not served by any registry here): a page that carries a slide-in menu view, with the members the app uses.
using Xamarin.Forms;

namespace SlideOverKit
{
    public enum MenuOrientation
    {
        RightToLeft
    }

    public class SlideMenuView : ContentView
    {
        public bool IsFullScreen { get; set; }

        public MenuOrientation MenuOrientations { get; set; }

        public Color BackgroundViewColor { get; set; }

        public double DraggerButtonWidth { get; set; }

        /// <summary>True while the menu is slid in over its page.</summary>
        public bool IsShown { get; internal set; }

        /// <summary>Takes the menu off its page.</summary>
        public void HideWithoutAnimations()
        {
            IsShown = false;
            (Parent as IPageController)?.InternalChildren.Remove(this);
        }
    }

    public class MenuContainerPage : ContentPage
    {
        public SlideMenuView SlideMenu { get; set; }

        /// <summary>Puts the menu on screen over the page's content, as the renderer does.</summary>
        public void ShowMenu()
        {
            if (SlideMenu != null)
            {
                SlideMenu.IsShown = true;
                if (!((IPageController)this).InternalChildren.Contains(SlideMenu))
                    ((IPageController)this).InternalChildren.Add(SlideMenu);
            }
        }
    }
}
