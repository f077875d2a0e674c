// Stand-in for the maker's Atheros.Toolkit.Navigability: only the members this project uses.
using System;

namespace Atheros.Toolkit.Navigability
{
    public class NavigationContext
    {
    }

    public interface INavigationAware
    {
        void OnNavigatedTo(NavigationContext navigationContext);

        void OnNavigatedFrom(NavigationContext navigationContext);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ViewRegistrationAttribute : Attribute
    {
        public ViewRegistrationAttribute(string viewName)
        {
        }
    }
}
