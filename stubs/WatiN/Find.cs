/*
 * Stand-in for WatiN's Find and its constraints (part of the WatiN stand-in, see IE.cs). An
 * attribute constraint compares one attribute of an element: "href" is a link's full address,
 * "innertext" the element's text (a button's value), any other name the attribute as written.
 */
using System.Text.RegularExpressions;
using AngleSharp.Dom;
using AngleSharp.Html.Dom;
using WatiN.Core.Constraints;

namespace WatiN.Core.Constraints
{
    /// <summary>
    /// Constraints here have no And or Or to combine them, both of which WatiN's Constraint offers.
    /// </summary>
    public abstract class Constraint
    {
        /// <summary>
        /// Whether the element, at this index among the elements of its kind, is one looked for.
        /// </summary>
        internal abstract bool Matches(IElement element, int index);
    }

    internal class IndexConstraint : Constraint
    {
        private readonly int index;

        internal IndexConstraint(int index)
        {
            this.index = index;
        }

        internal override bool Matches(IElement element, int elementIndex)
        {
            return elementIndex == index;
        }

        public override string ToString()
        {
            return "index " + index;
        }
    }
}

namespace WatiN.Core
{
    public class AttributeConstraint : Constraint
    {
        private readonly string attributeName;
        private readonly string value;
        private readonly Regex pattern;

        public AttributeConstraint(string attributeName, string value)
        {
            this.attributeName = attributeName;
            this.value = value;
        }

        public AttributeConstraint(string attributeName, Regex pattern)
        {
            this.attributeName = attributeName;
            this.pattern = pattern;
        }

        internal override bool Matches(IElement element, int index)
        {
            string actual = AttributeOf(element);
            return actual != null && (pattern == null ? actual == value : pattern.IsMatch(actual));
        }

        private string AttributeOf(IElement element)
        {
            switch (attributeName.ToLowerInvariant())
            {
                case "href":
                    return element is IHtmlAnchorElement ? ((IHtmlAnchorElement)element).Href : element.GetAttribute("href");
                case "innertext":
                    return element is IHtmlInputElement ? element.GetAttribute("value") : element.TextContent;
                default:
                    return element.GetAttribute(attributeName);
            }
        }

        public override string ToString()
        {
            return attributeName + " " + (pattern == null ? "'" + value + "'" : "matching '" + pattern + "'");
        }
    }

    /// <summary>
    /// Only these finders exist here; WatiN's Find has more, such as ByTitle, BySrc and ByAlt, as
    /// well as overloads that take a Regex.
    /// </summary>
    public static class Find
    {
        public static AttributeConstraint ByName(string name) { return new AttributeConstraint("name", name); }
        public static AttributeConstraint ById(string id) { return new AttributeConstraint("id", id); }
        public static AttributeConstraint ByValue(string value) { return new AttributeConstraint("value", value); }
        public static AttributeConstraint ByText(string text) { return new AttributeConstraint("innertext", text); }
        public static AttributeConstraint ByUrl(string url) { return new AttributeConstraint("href", url); }
        public static AttributeConstraint ByClass(string className) { return new AttributeConstraint("class", className); }
        public static AttributeConstraint By(string attributeName, string value) { return new AttributeConstraint(attributeName, value); }
        public static Constraint ByIndex(int index) { return new IndexConstraint(index); }
    }
}
