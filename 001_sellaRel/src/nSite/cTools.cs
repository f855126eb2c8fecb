/*
 * Computes the pixel widths of page columns from the page width and the spacers around and between
 * the columns, and turns page layout enum values into display names. Each width method subtracts
 * the gutters its layout has: one column has only the outer spacers, two columns add one middle
 * spacer, and three columns add two. The wide column is whatever the skinny column leaves, so
 * GetColWidthWide takes a skinny width the caller already has.
 */
using System;
using sellaRel.nSite;
namespace sellaRel.nSite
{
    public class cTools
    {
        /// <summary>
        /// For example, a 960 page with 10 on each side gives 960 - 10 - 10 = 940.
        /// </summary>
        public static int GetColWidthFull(int PageWidth,int LeftSpacer, int RightSpacer)
        {
            return PageWidth - LeftSpacer - RightSpacer;
        }

        /// <summary>
        /// The wide column sits beside a skinny one, so both the skinny width and the middle gutter
        /// come off: 960 - 300 - 10 - 20 - 10 = 620.
        /// </summary>
        public static int GetColWidthWide(int PageWidth, int LeftSpacer, int MiddleSpacer, int RightSpacer, int ColWidthSkinny)
        {
            return PageWidth - ColWidthSkinny - LeftSpacer - MiddleSpacer - RightSpacer;
        }

        /// <summary>
        /// Two equal columns share what is left after the outer spacers and one middle gutter: 960
        /// - 10 - 20 - 10 = 920, and half of that is 460.
        /// </summary>
        public static int GetColWidthMedium(int PageWidth, int LeftSpacer, int MiddleSpacer, int RightSpacer)
        {
            return Convert.ToInt32(Math.Ceiling(Convert.ToDecimal(PageWidth - LeftSpacer - MiddleSpacer - RightSpacer) / 2));
        }

        /// <summary>
        /// Three columns have two gutters between them: 960 - 10 - 2*20 - 10 = 900, and dividing by
        /// 3 gives 300 for each column.
        /// </summary>
        public static int GetColWidthSkinny3(int PageWidth, int LeftSpacer, int MiddleSpacer, int RightSpacer)
        {
            double ans = ((PageWidth - LeftSpacer - 2 * MiddleSpacer - RightSpacer) / 3.0);
            return Convert.ToInt32(Math.Ceiling(Convert.ToDecimal(ans)));
        }


        /// <summary>
        /// Each layout maps to a readable name. The words follow the rows from top to bottom, and
        /// Wide Left or Wide Right marks which side of that row holds the major column.
        /// </summary>
        public static string GetFriendlyPageTemplateName(clEnum.cEnum.PageTemplateEnum PageTemplate)
        {
            switch (PageTemplate)
            {
                case clEnum.cEnum.PageTemplateEnum.OneColumn:
                    return "One Column";
                case clEnum.cEnum.PageTemplateEnum.TwoColumn:
                    return "Two Column";
                case clEnum.cEnum.PageTemplateEnum.TwoColumnLeftMajor:
                    return "Two Column - Wide Left";
                case clEnum.cEnum.PageTemplateEnum.TwoColumnRightMajor:
                    return "Two Column - Wide Right";
                case clEnum.cEnum.PageTemplateEnum.ThreeColumn:
                    return "Three Column";
                case clEnum.cEnum.PageTemplateEnum.OneTop_TwoBottom:
                    return "One Top, Two Bottom";
                case clEnum.cEnum.PageTemplateEnum.OneTop_TwoBottom_LeftMajor:
                    return "One Top, Two Bottom - Wide Left";
                case clEnum.cEnum.PageTemplateEnum.OneTop_TwoBottom_RightMajor:
                    return "One Top, Two Bottom - Wide Right";
                case clEnum.cEnum.PageTemplateEnum.OneTop_ThreeBottom:
                    return "One Top, Three Bottom";
                case clEnum.cEnum.PageTemplateEnum.TwoTop_OneBottom:
                    return "Two Top, One Bottom";
                case clEnum.cEnum.PageTemplateEnum.TwoTop_OneBottom_LeftMajor:
                    return "Two Top - Wide Left, One Bottom";
                case clEnum.cEnum.PageTemplateEnum.TwoTop_OneBottom_RightMajor:
                    return "Two Top - Wide Right, One Bottom";
                case clEnum.cEnum.PageTemplateEnum.ThreeTop_OneBottom:
                    return "Three Top, One Bottom";
                case clEnum.cEnum.PageTemplateEnum.TwoTop_ThreeBottom:
                    return "Two Top, Three Bottom";
                case clEnum.cEnum.PageTemplateEnum.TwoTop_ThreeBottom_LeftMajor:
                    return "Two Top - Wide Left, Three Bottom";
                case clEnum.cEnum.PageTemplateEnum.TwoTop_ThreeBottom_RightMajor:
                    return "Two Top - Wide Right, Three Bottom";
                case clEnum.cEnum.PageTemplateEnum.OneTop_TwoMiddle_ThreeBottom:
                    return "One Top, Two Middle, Three Bottom";
                case clEnum.cEnum.PageTemplateEnum.OneTop_TwoMiddle_ThreeBottom_LeftMajor:
                    return "One Top, Two Middle - Wide Left, Three Bottom";
                case clEnum.cEnum.PageTemplateEnum.OneTop_TwoMiddle_ThreeBottom_RightMajor:
                    return "One Top, Two Middle - Wide Right, Three Bottom";
                case clEnum.cEnum.PageTemplateEnum.OneTop_ThreeMiddle_OneBottom:
                    return "One Top, Three Middle, One Bottom";
                case clEnum.cEnum.PageTemplateEnum.OneTop_ThreeMiddle_TwoBottom:
                    return "One Top, Three Middle, Two Bottom";
                case clEnum.cEnum.PageTemplateEnum.OneTop_ThreeMiddle_TwoBottom_LeftMajor:
                    return "One Top, Three Middle, Two Bottom - Wide Left";
                case clEnum.cEnum.PageTemplateEnum.OneTop_ThreeMiddle_TwoBottom_RightMajor:
                    return "One Top, Three Middle, Two Bottom - Wide Right";
                case clEnum.cEnum.PageTemplateEnum.OneTop_TwoMiddle_OneBottom:
                    return "One Top, Two Middle, One Bottom";
                case clEnum.cEnum.PageTemplateEnum.OneTop_TwoMiddle_OneBottom_LeftMajor:
                    return "One Top, Two Middle - Wide Left, One Bottom";
                case clEnum.cEnum.PageTemplateEnum.OneTop_TwoMiddle_OneBottom_RightMajor:
                    return "One Top, Two Middle - Wide Right, One Bottom";
                // A layout without a case falls back to its enum member name, or to its number if
                // the value is not defined, so this never returns null.
                default:
                    return PageTemplate.ToString();
            }
        }
    }
}
