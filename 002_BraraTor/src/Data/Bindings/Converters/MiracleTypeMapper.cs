/*
 * Extends the library's DefaultTypeMapper with conversions for Xamarin.Forms and app types: text
 * to Color or UrlWebViewSource, FileData to signature data, strings, files, byte arrays and object
 * sequences to ImageSource, and object sequences to IList. Special handling runs only when the
 * item is non-null, is not already assignable to the target, and the target is not object.
 * Otherwise, and for most unmatched inputs and any caught exception, control falls through to the
 * base mapper. A null aimed at Color becomes Color.Default instead of using the base null
 * handling.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Miracle.Expressions.Types;
using BraraTor.BL;
using BraraTor.Data.DO;
using BraraTor.Data.Models;
using BraraTor.UI.Controls;
using Xamarin.Forms;

namespace BraraTor.Data.Bindings.Converters
{
    public class MiracleTypeMapper : DefaultTypeMapper
    {

        public override object NullToType(Type targetType)
        {
            if (targetType == typeof(Color))
            {
                return Color.Default;
            }
            return base.NullToType(targetType);
        }

        public override object ToType(object item, Type targetType, out bool success)
        {
            try
            {
                // Example: the string "#FF0000" with target Color passes all four tests, while a
                // Color with target Color fails the type check and goes straight to the base
                // mapper.
                if (item != null && item.GetType() != targetType && !targetType.GetTypeInfo().IsAssignableFrom(item.GetType().GetTypeInfo()) && targetType != typeof(object))
                {
                    if (targetType == typeof(Color))
                    {
                        success = true;
                        return Color.FromHex(item.ToString());
                    }
                    else if (targetType == typeof(UrlWebViewSource))
                    {
                        success = true;
                        return new UrlWebViewSource() { Url = item.ToString() };
                    }
                    else if (targetType == typeof(MiracleSignaturePad.SignatureData))
                    {
                        // Signature data of the right type is returned as it is, and FileData is
                        // wrapped. Anything else reports failure directly and does not consult the
                        // base mapper.
                        if (item is MiracleSignaturePad.SignatureData)
                        {
                            success = true;
                            return item as MiracleSignaturePad.SignatureData;
                        }
                        else if (item is FileData)
                        {
                            success = true;
                            return new MiracleSignaturePad.SignatureData(item as FileData);
                        }
                        else
                        {
                            success = false;
                            return null;
                        }
                    }
                    else if (targetType == typeof(ImageSource))
                    {
                        // An ImageSource target whose item is none of the four handled kinds, such
                        // as an int, falls through to the base mapper.
                        if (item is string)
                        {
                            // Strings prefixed "asset:" are resolved against the current app's ID
                            // through AssetManager. Any other string is treated as a file path.
                            if (item.ToString().StartsWith("asset:"))
                            {
                                success = true;
                                return AssetManager.ResolveFile(AppController.GetInstance().AppID, item.ToString());
                            }
                            else
                            {
                                success = true;
                                return ImageSource.FromFile(item.ToString());
                            }
                        }
                        else if (item is FileData)
                        {
                            success = true;
                            return UI.Utils.ImageUtils.GetImageSource((item as FileData).FilePath);
                        }
                        else if (item is byte[])
                        {
                            success = true;
                            // The factory creates a fresh MemoryStream over the same array each
                            // time it is called.
                            return ImageSource.FromStream(() =>
                            {
                                return new MemoryStream(item as byte[]);
                            });
                        }
                        else if (item is IEnumerable<object>)
                        {
                            success = true;
                            var ie = item as IEnumerable<object>; success = true;
                            // Elements go through Convert.ToByte only when the factory runs, not
                            // during this method. An element that cannot convert therefore fails
                            // at image load time, outside this try block. Example: [1, 2, 255]
                            // becomes a three-byte stream, rewound to position 0 so readers start
                            // at the first byte.
                            return ImageSource.FromStream(() =>
                            {
                                var stream = new MemoryStream(ie.Count());
                                foreach (var i in ie)
                                {
                                    stream.WriteByte(Convert.ToByte(i));
                                }
                                stream.Position = 0;
                                return stream;
                            });
                        }
                    }
                    else if (targetType == typeof(IList) && item is IEnumerable<object>)
                    {
                        // ToList copies the sequence into a new List<object>, which implements
                        // IList.
                        success = true;
                        var ie = item as IEnumerable<object>;
                        return ie.ToList();
                    }
                }
            }
            catch (Exception ex)
            {
                success = false;
            }
            // The base mapper also runs after a caught exception, and the success it reports
            // replaces the false set in the catch.
            return base.ToType(item, targetType, out success);
        }
    }
}
