/*
 * Describes one problem found on a Visio shape: the shape, the error's name, description, remedy,
 * interactive-fix text and optional extra text, class, severity and cell. Each constructor fills a
 * different subset of these, and every field it skips stays null. FoundByChecker, ErrorClass,
 * ErrorSeverity, ErrorCaption and ShapeText can be set after construction. ShapeText falls back to
 * the shape's own text when nothing has been assigned.
 */
using System;
using Microsoft.Office.Interop.Visio;
using System.Windows.Forms;
using System.Globalization; //for CultureInfo
using System.Diagnostics;   //debug calls
using System.Collections.Generic;   //dictionaries
using Jalteren.VisiHelpers.Core;
using Jalteren.VisiHelpers.MSVisio.Core;

namespace Jalteren.VisiHelpers.MSVisio
{
    public class CheckerError
    {
        /// <summary>
        /// Besides being exposed through OffendingShape, this shape supplies the ShapeText
        /// fallback, so it must be non-null whenever m_shapeText is null.
        /// </summary>
        private Shape m_thisOffendingShape;
        private string m_errorClass;
        private string m_errorSeverity;
        private string m_errorName;
        private string m_shapeText;
        private string m_errorDescription;
        private string m_errorRemedy;
        private string m_interactiveFix;
        private Cell m_theCell;
        private string m_additionalText;
        /// <summary>
        /// No constructor sets this field; it stays null until FoundByChecker is assigned.
        /// </summary>
        private IChecker m_FoundByChecker;
        /// <summary>
        /// No constructor sets this field either; it is filled only through ErrorCaption.
        /// </summary>
        private string m_errorCaption;

        /// <summary>
        /// This is the only constructor that sets class and severity; it leaves the cell null.
        /// </summary>
        public CheckerError(Shape thisOffendingShape, string errorName, string errorDescription, string errorPossibleRemedy
            , string interactiveFix, string additionalText, string errorClass, string errorSeverity)
        {
            m_thisOffendingShape = thisOffendingShape;
            m_errorName = errorName;
            m_errorDescription = errorDescription;
            m_errorRemedy = errorPossibleRemedy;
            m_interactiveFix = interactiveFix;
            m_additionalText = additionalText;
            m_errorClass = errorClass;
            m_errorSeverity = errorSeverity;
        }

        /// <summary>
        /// Class, severity and cell stay null; set ErrorClass and ErrorSeverity afterwards if they
        /// are needed.
        /// </summary>
        public CheckerError(Shape thisOffendingShape, string errorName, string errorDescription, string errorPossibleRemedy
            , string interactiveFix, string additionalText)
        {
            m_thisOffendingShape = thisOffendingShape;
            m_errorName = errorName;
            m_errorDescription = errorDescription;
            m_errorRemedy = errorPossibleRemedy;
            m_interactiveFix = interactiveFix;
            m_additionalText = additionalText;
        }

        /// <summary>
        /// Additional text, class, severity and cell all stay null here.
        /// </summary>
        public CheckerError(Shape thisOffendingShape, string errorName, string errorDescription, string errorPossibleRemedy
            , string interactiveFix)
        {
            m_thisOffendingShape = thisOffendingShape;
            m_errorName = errorName;
            m_errorDescription = errorDescription;
            m_errorRemedy = errorPossibleRemedy;
            m_interactiveFix = interactiveFix;
        }

        /// <summary>
        /// Only the shape, name, description and remedy are stored; InteractiveFix returns null.
        /// </summary>
        public CheckerError(Shape thisOffendingShape, string errorName, string errorDescription, string errorPossibleRemedy)
        {
            m_thisOffendingShape = thisOffendingShape;
            m_errorName = errorName;
            m_errorDescription = errorDescription;
            m_errorRemedy = errorPossibleRemedy;
        }

        /// <summary>
        /// This is the only constructor that stores a Cell; additional text, class and severity
        /// stay null.
        /// </summary>
        public CheckerError(Shape thisOffendingShape, string errorName, string errorDescription, string errorPossibleRemedy
            , string interactiveFix, Cell thisVisioCell)
        {
            m_thisOffendingShape = thisOffendingShape;
            m_errorName = errorName;
            m_errorDescription = errorDescription;
            m_errorRemedy = errorPossibleRemedy;
            m_interactiveFix = interactiveFix;
            m_theCell = thisVisioCell;
        }

        public string Remedy
        {
            get
            {
                return m_errorRemedy;
            }
        }

        public string AdditionalText
        {
            get
            {
                return m_additionalText;
            }
        }

        /// <summary>
        /// Assigned after construction, since no constructor takes a checker.
        /// </summary>
        public IChecker FoundByChecker
        {
            get
            {
                return m_FoundByChecker;
            }
            set
            {
                m_FoundByChecker = value;
            }
        }

        public string ErrorName
        {
            get
            {
                return m_errorName;
            }
        }

        public string Description
        {
            get
            {
                return m_errorDescription;
            }
        }

        public Shape OffendingShape
        {
            get
            {
                return m_thisOffendingShape;
            }
        }

        public string InteractiveFix
        {
            get
            {
                return m_interactiveFix;
            }
        }

        /// <summary>
        /// The setter lets callers fill in a class that was left null by any constructor but the
        /// first.
        /// </summary>
        public string ErrorClass
        {
            get
            {
                return m_errorClass;
            }
            set
            {
                m_errorClass = value;
            }
        }

        public string ErrorSeverity
        {
           get
           {
               return m_errorSeverity;
           }
           set
           {
               m_errorSeverity = value;
           }
        }

        /// <summary>
        /// Returns null unless the constructor taking a Cell was used.
        /// </summary>
        public Cell VisioCell
        {
            get
            {
                return m_theCell;
            }
        }

        public string ErrorCaption
        {
            get
            {
                return m_errorCaption;
            }
            set
            {
                m_errorCaption = value;
            }
        }

        /// <summary>
        /// Returns the assigned text if there is one; otherwise it reads the shape's text.
        /// </summary>
        public string ShapeText
        {
            get
            {
                string tempShapeText = string.Empty;
                // The test is for null, not for empty: an assigned "" is returned as "" and the
                // shape is not read.
                if (this.m_shapeText == null)
                {
                    // The shape is read again on each get, not cached. Only "\n" is removed, so
                    // "A\nB" gives "AB", while any "\r" is kept.
                    tempShapeText = this.OffendingShape.Characters.Text.Replace("\n", "");
                }
                else
                {
                    tempShapeText = this.m_shapeText;
                }
                return tempShapeText;
            }
            // Assigning null brings back the fallback to the shape's current text.
            set
            {
                this.m_shapeText = value;
            }
        }

    }
}
