using Melretec.ch.Firma.UI.Shared.Library;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Melretec.ch.Firma.UI.Shared.Controls {
    /// <summary>
    /// PageHeaderControl displays the header section of a page, including the page title and date.
    /// </summary>
    public class PageHeaderControl : ComponentBase {
        [Inject]
        public required ClientWorld World { get; set; }

        /// <summary>
        /// Name of the company to be displayed in the header.
        /// </summary>
        public string CompanyName {
            get {
                // Checked first because the active company may be missing before a logon, and the
                // placeholder is shown then.
                if ( World.ActiveCompanyIsValid ) {
                    return World.ActiveCompany.Name;
                }
                return "(keine aktive Firma)";
            }
        }

        /// <summary>
        /// Current date to be displayed in the header.
        /// </summary>
        public string DateString {
            get {
                // Uses the game date, not the real date, formatted with the long date pattern of
                // the current culture.
                return World.GameTime.ToLongDateString();
            }
        }

        protected override void BuildRenderTree( RenderTreeBuilder builder ) {
            // Renders inline content without a wrapping element, so the parent decides layout.
            builder.AddContent( 0, "Firma " );
            builder.OpenElement( 1, "b" );
            builder.AddContent( 2, CompanyName );
            builder.CloseElement();
            builder.AddContent( 3, " (" );
            builder.AddContent( 4, DateString );
            builder.AddContent( 5, ")" );
        }
    }
}
