/*
 * Stand-in for Revit's database API (Autodesk.Revit.DB and Autodesk.Revit.Attributes), which no
 * registry serves. It holds only the types and members the add-in calls, so that its code builds
 * and runs outside Revit; a Document is a plain set of elements looked up by id.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class ElementId
    {
        public ElementId(int id)
        {
            this.IntegerValue = id;
        }

        public int IntegerValue { get; }

        public override string ToString() => this.IntegerValue.ToString();
    }

    public class Category
    {
        public Category(ElementId id)
        {
            this.Id = id;
        }

        public ElementId Id { get; }
    }

    public class Element
    {
        private readonly List<ElementId> materialIds;

        public Element(ElementId id, string name, Category category, params ElementId[] materialIds)
        {
            this.Id = id;
            this.Name = name;
            this.Category = category;
            this.materialIds = materialIds.ToList();
        }

        public ElementId Id { get; }

        public string Name { get; set; }

        public Category Category { get; }

        /// <summary>
        /// The stand-in knows no paint materials, so the flag changes nothing.
        /// </summary>
        public ICollection<ElementId> GetMaterialIds(bool returnPaintMaterials) => this.materialIds.ToList();
    }

    public class Document
    {
        private readonly Dictionary<int, Element> elements;

        public Document(params Element[] elements)
        {
            this.elements = elements.ToDictionary(x => x.Id.IntegerValue);
        }

        /// <summary>
        /// Null when no element has the id, as in Revit.
        /// </summary>
        public Element GetElement(ElementId id)
        {
            Element element;
            return this.elements.TryGetValue(id.IntegerValue, out element) ? element : null;
        }
    }

    public class ElementSet
    {
    }

    public class CategorySet
    {
    }
}

namespace Autodesk.Revit.Attributes
{
    public enum TransactionMode
    {
        Manual
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TransactionAttribute : Attribute
    {
        public TransactionAttribute(TransactionMode mode)
        {
            this.Mode = mode;
        }

        public TransactionMode Mode { get; }
    }
}
