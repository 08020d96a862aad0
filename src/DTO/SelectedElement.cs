/*
 * Describes the selected element that is sent to the web page, together with extension methods
 * that build it from a Revit Element and serialize it with Newtonsoft.Json.
 */
using Autodesk.Revit.DB;

using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;

using Newtonsoft.Json;
using System;

namespace Evleria.Quavolio.SearchPlugin.DTO
{
    public class SelectedElement
    {
        /// <summary>
        /// Holds the text of the category's ElementId, or an empty string when the element has no
        /// category.
        /// </summary>
        public string Category { get; set; }

        /// <summary>
        /// The asset type / name of the object.
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// Materials, which are applied this this object.
        /// </summary>
        public IEnumerable<string> Materials { get; set; }
    }

    internal static class SelectedElementExtensions
    {
        /// <summary>
        /// Returns a light-weight data transfer object, which contains only the
        /// data which is required for processing
        /// </summary>
        public static SelectedElement CreateDtoForSelection(this Element elem)
        {
            // This overload leaves Materials unset, so it is serialized as null.
            return new SelectedElement()
            {
                Category = elem.Category == null ? string.Empty : elem.Category.Id.ToString(),
                Type = elem.Name
            };
        }

        /// <summary>
        /// Returns a light-weight data transfer object, which contains only the
        /// data which is required for processing
        /// </summary>
        public static SelectedElement CreateDtoForSelection(this Element elem, IEnumerable<string> materials)
        {
            // The materials are copied into an array at creation, so later changes to the source
            // sequence do not reach the DTO. A null sequence makes ToArray throw.
            return new SelectedElement()
            {
                Category = elem.Category == null ? string.Empty : elem.Category.Id.ToString(),
                Type = elem.Name,
                Materials = materials.ToArray()
            };
        }

        /// <summary>
        /// Returns a JSON representation of this data transfer object.
        /// </summary>
        public static string ToJson(this SelectedElement elem)
        {
            // Default serializer settings keep the property names as declared and write null
            // properties out.
            return JsonConvert.SerializeObject(elem);
        }

        /// <summary>
        /// Returns a JSON representation of this data transfer object.
        /// </summary>
        public static string ToJson(this List<SelectedElement> elem)
        {
            // A list yields a JSON array with one object per element.
            return JsonConvert.SerializeObject(elem);
        }
    }
}
