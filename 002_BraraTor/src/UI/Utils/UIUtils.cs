/*
 * Gives static Xamarin.Forms UI helpers: escaping and unescaping dots in indexed binding paths,
 * showing and hiding toasts, finding a type's BindableProperty fields by reflection, and picking
 * image paths by device OS. The helpers share no state. Each toast call resolves IToastNotificator
 * from the XLabs container at call time, so one must be registered before any toast helper runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BraraTor.BL;
using Toasts.Forms.Plugin.Abstractions;
using XLabs.Ioc;
using Xamarin.Forms;
using System.Reflection;

namespace BraraTor.UI.Utils
{
    public class UIUtils
    {
        public static string EscapeBinding(string expression)
        {
            // microsoft spaced does not allow a certain character . inside the [] of the binding (using key indexes). So in our case where the . are used inside this bindings we are escaping all the dots.
            int keyStart = expression.IndexOf('[');
            // Without a ']' after the '[', keyEnd stays -1 and the condition below fails, so the
            // expression is returned unchanged.
            int keyEnd = keyStart >= 0 ? expression.IndexOf(']', keyStart) : -1;
            // Only dots after the '[' count here, so "A.B[c]" is left alone. For "Items[a.b]",
            // keyStart is 5, firstDot 7 and keyEnd 9, so the escape applies.
            int firstDot = keyStart >= 0 ? expression.IndexOf('.', keyStart) : -1;
            if (keyStart >= 0 && firstDot > keyStart && firstDot < keyEnd)
                return expression.Replace(".", "\\");
            return expression;
        }

        public static string UnEscapeBinding(string expression)
        {
            // Reverses EscapeBinding by turning every backslash back into a dot.
            return expression.Replace("\\", ".");
        }

        public static void ShowToast(string title, string description, ToastNotificationType type = ToastNotificationType.Success, int duration = 2000)
        {
           Resolver.Resolve<IToastNotificator>().Notify(type, title, description, TimeSpan.FromMilliseconds(duration));
        }

           public static async Task<bool> ShowToastAsync(string title, string description, ToastNotificationType type = ToastNotificationType.Success, int duration = 2000)
            {
                // Awaits the notificator and passes its bool result straight back to the caller.
                return await Resolver.Resolve<IToastNotificator>().Notify(type, title, description, TimeSpan.FromMilliseconds(duration));
            }

            public static void HideAllToasts()
            {
                Resolver.Resolve<IToastNotificator>().HideAll();
            }

        /// <summary>
        /// Gets the bindable property from a type using the property name.
        /// </summary>
        /// <param name="type">Type.</param>
        /// <param name="name">Name.</param>
        /// <returns>BindableProperty.</returns>
        public static BindableProperty GetBindableProperty(Type type, string name, string valuePropertyName = null)
        {
            var props = GetBindableProperties(type);

            foreach (var prop in props)
            {
                // When valuePropertyName is given, a request for "Value" also matches the property
                // with that name. The first match wins, and fields of the most-derived type come
                // first.
                if (prop.PropertyName == name || (valuePropertyName != null && name == "Value" && prop.PropertyName == valuePropertyName))
                    return prop;
            }

            return null;
        }

        public static IEnumerable<BindableProperty> GetBindableProperties(Type type)
        {
            var runtime = type.GetTypeInfo();
            List<BindableProperty> properties = new List<BindableProperty>();

            // Walks from the given type up through each base type until BaseType is null,
            // collecting inherited properties as well.
            for (; runtime != null; runtime = runtime.BaseType?.GetTypeInfo())
            {
                foreach (var info in runtime.DeclaredFields.Where(t => t.IsStatic && t.FieldType == typeof(BindableProperty)))
                {
                    // The fields are static, so they are read with a null instance.
                    var prop = info.GetValue(null) as BindableProperty;
                    properties.Add(prop);
                }
            }

            return properties;
        }

        /// <summary>
        /// Gets the logo source to the logo image
        /// </summary>
        /// <returns>The logo source.</returns>
        public static ImageSource GetLogoSource()
        {
            var Session = BraraTorDevice.GetInstance();
            // Any OS string other than these three falls through to the null return below.
            switch (Session.OS)
            {
                case "Windows":                    
                    return ImageSource.FromFile("Images/mt_logo.png");
                case "Android":
					// Android gets a bare resource name with no folder or extension.
					return ImageSource.FromFile("mt_logo");
                case "iOS":                    
					return ImageSource.FromFile("Images/mt_logo.png");
            }
            return null;
        }

        /// <summary>
        /// Gets the platform-specific image source for the given file name
        /// </summary>
        /// <returns>The image source.</returns>
        public static ImageSource GetImageSourcePlateform(string filename)
        {
            var Session = BraraTorDevice.GetInstance();
            switch (Session.OS)
            {
                case "Windows":
                    // For "menu", Windows and iOS load "Images/menu.png", while Android loads
                    // "menu".
                    return ImageSource.FromFile("Images/" + filename + ".png");
                case "Android":
                    return ImageSource.FromFile(filename);
                case "iOS":
                    return ImageSource.FromFile("Images/" + filename + ".png");
            }
            return null;
        }
    }
}
