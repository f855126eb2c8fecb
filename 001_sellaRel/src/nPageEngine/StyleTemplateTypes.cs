/*
 * Lists the two kinds of page style template, with explicit numbers starting at one.
 */
using System.Xml.XPath;

using sellaRel;
using clEnum;
using quateBex;

namespace sellaRel.nPageEngine
{
    public enum StyleTemplateTypes
    {
        /// <summary>
        /// Starting at one means the default value zero matches no named member.
        /// </summary>
        Handlebars = 1,
        Razor = 2
    }
}
