/*
 * Supplies a second set of branding for the LabelingInfo contract, with its own application name,
 * notice and icon resource. Every property returns a constant. Labeling.Display as shown holds a
 * GenericLabeling, so this branding appears only where an MTLabeling instance is put in its place.
 */
using System.Linq;
using System.Drawing;

namespace CalvaRa
{
    /// <summary>
    /// Provides branding for the VelleNix configuration of CalvaRa
    /// </summary>
    class MTLabeling:LabelingInfo
    {
        internal override string AppName { get { return "CalvaRa"; } }
        /// <summary>
        /// Same three-paragraph wording as the generic notice, with the company named in place of
        /// "Supplier".
        /// </summary>
        internal override string LegalNotice { get { return "VelleNix makes no warranty that its software will install, run or perform on any operating system, nor does VelleNix warrant that its software will not interfere with or degrade the performance of any other software.\n\nPurchaser is solely responsible to install, test and use VelleNix software properly. VelleNix will not be held responsible for any consequential or indirect loss or damage arising from the download (including computer viruses), installation or use of any software downloaded, or from failure to meet specifications or legislation or to supply advice or information.\n\nVelleNix reserves the right at any time to change the specification of their products without notification."; } }
        internal override Icon Icon { get { return Properties.Resources.VelleNix2_ICON_COMPANY_GENERIC; } }
        /// <summary>
        /// False lets callers checking IsGeneric tell this branding apart from GenericLabeling.
        /// </summary>
        internal override bool IsGeneric { get { return false; } }
    }
}
