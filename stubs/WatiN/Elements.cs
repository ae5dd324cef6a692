/*
 * Stand-in for WatiN's element types (part of the WatiN stand-in, see IE.cs). An element found by
 * a constraint is looked up in the page when it is used, so Exists can be asked of a missing one;
 * any other use of a missing element throws ElementNotFoundException naming what was looked for.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AngleSharp.Dom;
using AngleSharp.Html.Dom;
using WatiN.Core.Constraints;
using WatiN.Core.Exceptions;

namespace WatiN.Core
{
    public class Element
    {
        private readonly IE browser;
        private readonly Constraint constraint;
        private readonly Func<IElement, bool> kind;
        private readonly string kindName;
        private readonly IElement found;

        internal Element(IE ie, Constraint constraint, Func<IElement, bool> kind, string kindName)
        {
            browser = ie;
            this.constraint = constraint;
            this.kind = kind;
            this.kindName = kindName;
        }

        internal Element(IE ie, IElement element)
        {
            browser = ie;
            found = element;
        }

        /// <summary>
        /// Looks the element up once and throws straight away when it is missing, unlike WatiN,
        /// which waits up to Settings.WaitUntilExistsTimeOut for the element to appear.
        /// </summary>
        internal IElement Native
        {
            get
            {
                IElement element = Lookup();
                if (element == null)
                {
                    throw new ElementNotFoundException(kindName, constraint.ToString());
                }
                return element;
            }
        }

        public bool Exists
        {
            get { return Lookup() != null; }
        }

        public string InnerHtml
        {
            get { return Native.InnerHtml; }
        }

        /// <summary>
        /// Raises no click event and runs no onclick handler, unlike WatiN; IE.Click only follows
        /// links, toggles check boxes, sets radio buttons and submits forms.
        /// </summary>
        public void Click()
        {
            browser.Click(Native);
        }

        private IElement Lookup()
        {
            return found ?? browser.All(kind).Where((e, index) => constraint.Matches(e, index)).FirstOrDefault();
        }
    }

    public class TextField : Element
    {
        internal TextField(IE ie, Constraint constraint) : base(ie, constraint, Is, "text field") { }
        internal TextField(IE ie, IElement element) : base(ie, element) { }

        internal static bool Is(IElement e)
        {
            string[] textTypes = { "text", "password", "email", "search", "tel", "url", "number" };
            return e is IHtmlTextAreaElement || (e is IHtmlInputElement && textTypes.Contains(((IHtmlInputElement)e).Type));
        }

        /// <summary>
        /// Sets the whole value at once and raises no key or change events, unlike WatiN, which
        /// types the text a character at a time with key events.
        /// </summary>
        public void TypeText(string value)
        {
            IElement element = Native;
            if (element is IHtmlTextAreaElement)
            {
                ((IHtmlTextAreaElement)element).Value = value;
            }
            else
            {
                ((IHtmlInputElement)element).Value = value;
            }
            ((IHtmlElement)element).DoFocus();
        }
    }

    public class Button : Element
    {
        internal Button(IE ie, Constraint constraint) : base(ie, constraint, Is, "button") { }

        private static bool Is(IElement e)
        {
            string[] buttonTypes = { "submit", "button", "reset", "image" };
            return e is IHtmlButtonElement || (e is IHtmlInputElement && buttonTypes.Contains(((IHtmlInputElement)e).Type));
        }
    }

    public class Link : Element
    {
        internal Link(IE ie, Constraint constraint) : base(ie, constraint, Is, "link") { }
        internal Link(IE ie, IElement element) : base(ie, element) { }

        internal static bool Is(IElement e)
        {
            return e is IHtmlAnchorElement;
        }
    }

    public class CheckBox : Element
    {
        internal CheckBox(IE ie, Constraint constraint) : base(ie, constraint, e => IsInput(e, "checkbox"), "check box") { }

        internal static bool IsInput(IElement e, string type)
        {
            return e is IHtmlInputElement && ((IHtmlInputElement)e).Type == type;
        }

        public bool Checked
        {
            get { return ((IHtmlInputElement)Native).IsChecked; }
            set { ((IHtmlInputElement)Native).IsChecked = value; }
        }
    }

    public class RadioButton : Element
    {
        internal RadioButton(IE ie, Constraint constraint) : base(ie, constraint, e => CheckBox.IsInput(e, "radio"), "radio button") { }

        public bool Checked
        {
            get { return ((IHtmlInputElement)Native).IsChecked; }
            set { ((IHtmlInputElement)Native).IsChecked = value; }
        }
    }

    public class SelectList : Element
    {
        internal SelectList(IE ie, Constraint constraint) : base(ie, constraint, e => e is IHtmlSelectElement, "select list") { }

        /// <summary>
        /// A value that matches no option throws ElementNotFoundException here, unlike WatiN, which
        /// throws SelectListItemNotFoundException.
        /// </summary>
        public void SelectByValue(string value)
        {
            IHtmlSelectElement select = (IHtmlSelectElement)Native;
            if (!select.Options.Any(o => o.Value == value))
            {
                throw new ElementNotFoundException("option", "value '" + value + "'");
            }
            select.Value = value;
        }
    }

    public class TableCell : Element
    {
        internal TableCell(IE ie, Constraint constraint) : base(ie, constraint, e => e is IHtmlTableCellElement, "table cell") { }
    }

    public class TextFieldCollection
    {
        private readonly List<TextField> fields;

        internal TextFieldCollection(List<TextField> fields)
        {
            this.fields = fields;
        }

        public int Length
        {
            get { return fields.Count; }
        }

        public TextField this[int index]
        {
            get { return fields[index]; }
        }
    }

    public class LinkCollection : IEnumerable<Link>
    {
        private readonly List<Link> links;

        internal LinkCollection(List<Link> links)
        {
            this.links = links;
        }

        public LinkCollection Filter(Constraint constraint)
        {
            return new LinkCollection(links.Where((l, index) => constraint.Matches(l.Native, index)).ToList());
        }

        public IEnumerator<Link> GetEnumerator()
        {
            return links.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
