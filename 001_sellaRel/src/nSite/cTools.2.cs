/*
 * Static helpers for page layout: integer arithmetic that sizes columns from a page width and
 * spacer widths, and display labels for page-template enum values. The full and wide widths are
 * plain subtraction. The medium and three-way splits divide in decimal and round up, so the
 * columns together can exceed the available space by up to one or two units. Templates without a
 * case fall back to the enum member's name.
 */
using System;
using clEnum.cEnum;

namespace sellaRel.nSite
{
    public class cTools
    {
        #region Column Width Methods

        /// <summary>
        /// The full width is the page minus both outer spacers, e.g. 960 - 10 - 10 = 940. Nothing
        /// clamps the result, so spacers wider than the page give a negative width.
        /// </summary>
        public static int GetColWidthFull(int PageWidth, int LeftSpacer, int RightSpacer)
        {
            return PageWidth - LeftSpacer - RightSpacer;
        }

        /// <summary>
        /// The wide column takes what remains beside a skinny column: the page minus the skinny
        /// width, both outer spacers and the one middle spacer. For example, 960 - 300 - 10 - 20 -
        /// 10 = 620.
        /// </summary>
        public static int GetColWidthWide(int PageWidth, int LeftSpacer, int MiddleSpacer, int RightSpacer, int ColWidthSkinny)
        {
            return PageWidth - ColWidthSkinny - LeftSpacer - MiddleSpacer - RightSpacer;
        }

        public static int GetColWidthMedium(int PageWidth, int LeftSpacer, int MiddleSpacer, int RightSpacer)
        {
            // The space for two columns is the page minus the outer spacers and one middle spacer,
            // halved and rounded up. For example, 920 gives 460, and 921 gives 460.5, which
            // becomes 461. Converting to decimal keeps the half that integer division would drop.
            return Convert.ToInt32(Math.Ceiling(Convert.ToDecimal(PageWidth - LeftSpacer - MiddleSpacer - RightSpacer) / 2));
        }

        public static int GetColWidthSkinny3(int PageWidth, int LeftSpacer, int MiddleSpacer, int RightSpacer)
        {
            // Three columns have two middle spacers between them. For example, 960 - 10 - 40 - 10
            // = 900 gives 300, and 901 gives 300.33, which becomes 301. Ceiling rounds toward
            // positive infinity, so a negative space such as -7 gives -2.
            return Convert.ToInt32(Math.Ceiling(Convert.ToDecimal(PageWidth - LeftSpacer - 2 * MiddleSpacer - RightSpacer) / 3));
        }
        #endregion Column Width Methods



        #region Friendly Name Methods
        /// <summary>
        /// Each label spells out the rows from top to bottom, giving the column count in each row
        /// and which side is wide.
        /// </summary>
        public static string GetFriendlyPageTemplateName(PageTemplateEnum PageTemplate)
        {
            switch (PageTemplate)
            {
                case PageTemplateEnum.OneColumn:
                    return "One Column";
                case PageTemplateEnum.TwoColumn:
                    return "Two Column";
                case PageTemplateEnum.TwoColumnWideLeft:
                    return "Two Column - Wide Left";
                case PageTemplateEnum.TwoColumnWideRight:
                    return "Two Column - Wide Right";
                case PageTemplateEnum.ThreeColumn:
                    return "Three Column";
                case PageTemplateEnum.OneTopTwoBottom:
                    return "One Top, Two Bottom";
                case PageTemplateEnum.OneTopTwoBottomWideLeft:
                    return "One Top, Two Bottom - Wide Left";
                case PageTemplateEnum.OneTopTwoBottomWideRight:
                    return "One Top, Two Bottom - Wide Right";
                case PageTemplateEnum.OneTopThreeBottom:
                    return "One Top, Three Bottom";
                case PageTemplateEnum.TwoTopOneBottom:
                    return "Two Top, One Bottom";
                case PageTemplateEnum.TwoTopWideLeftOneBottom:
                    return "Two Top - Wide Left, One Bottom";
                case PageTemplateEnum.TwoTopWideRightOneBottom:
                    return "Two Top - Wide Right, One Bottom";
                case PageTemplateEnum.ThreeTopOneBottom:
                    return "Three Top, One Bottom";
                case PageTemplateEnum.TwoTopThreeBottom:
                    return "Two Top, Three Bottom";
                case PageTemplateEnum.TwoTopWideLeftThreeBottom:
                    return "Two Top - Wide Left, Three Bottom";
                case PageTemplateEnum.TwoTopWideRightThreeBottom:
                    return "Two Top - Wide Right, Three Bottom";
                case PageTemplateEnum.OneTopTwoMiddleThreeBottom:
                    return "One Top, Two Middle, Three Bottom";
                case PageTemplateEnum.OneTopTwoMiddleWideLeftThreeBottom:
                    return "One Top, Two Middle - Wide Left, Three Bottom";
                case PageTemplateEnum.OneTopTwoMiddleWideRightThreeBottom:
                    return "One Top, Two Middle - Wide Right, Three Bottom";
                case PageTemplateEnum.OneTopThreeMiddleOneBottom:
                    return "One Top, Three Middle, One Bottom";
                case PageTemplateEnum.OneTopThreeMiddleTwoBottom:
                    return "One Top, Three Middle, Two Bottom";
                case PageTemplateEnum.OneTopThreeMiddleTwoBottomWideLeft:
                    return "One Top, Three Middle, Two Bottom - Wide Left";
                case PageTemplateEnum.OneTopThreeMiddleTwoBottomWideRight:
                    return "One Top, Three Middle, Two Bottom - Wide Right";
                case PageTemplateEnum.OneTopTwoMiddleOneBottom:
                    return "One Top, Two Middle, One Bottom";
                case PageTemplateEnum.OneTopTwoMiddleWideLeftOneBottom:
                    return "One Top, Two Middle - Wide Left, One Bottom";
                case PageTemplateEnum.OneTopTwoMiddleWideRightOneBottom:
                    return "One Top, Two Middle - Wide Right, One Bottom";
                default:
                    // Any value with no case, including an int cast to the enum outside its
                    // defined members, returns ToString(). That is the member name, or the bare
                    // number for an undefined value.
                    return PageTemplate.ToString();
            }
        }
        #endregion Friendly Name Methods

    }
}
