/*
 * Stores a service label definition and renders it as a MiracleLabel. Rendering applies colour,
 * alignment, tail truncation and font. The font attributes are parsed first because both font
 * branches reuse them when they build the font.
 */
using BraraTor.MMPServiceClient;
using BraraTor.UI.Controls;
using Xamarin.Forms;
using BraraTor.UI.Utils;
using BraraTor.Data.Bindings;
using System;

namespace BraraTor.Data.DO {
	public class LabelControlDO : ControlDO {

		public bool AutoSize { get; set; }
		public string Text { get; set; }
		public string TextColor { get; set; }
		public int FontSize { get; set; }
		public string FontStyle { get; set; }
		public string FontDecoration { get; set; }
		public string FontName { get; set; }
		public int XAlign { get; set; }
		public int YAlign { get; set; }

		public LabelControlDO() { }

		public LabelControlDO(LabelControl labelControl) : base(labelControl) {
			AutoSize = labelControl.autoSize;
			Text = labelControl.text;
			TextColor = labelControl.textColor;
			FontSize = (int)labelControl.fontSize;
			FontStyle = labelControl.fontStyle;
			FontDecoration = labelControl.fontDecoration;
			XAlign = (int)labelControl.xAlign;
			YAlign = (int)labelControl.yAlign;
            FontName = labelControl.fontName;
        }

		protected override ViewRendereResult GetRenderedView(AppMetaDataDO metaData, Bindings.PageContext context, bool isListViewCell, int instanceID = 0)
		{
			var label = new MiracleLabel();
			// iOS labels get 4 units of padding; Android and Windows Phone get none.
			label.Padding = Device.OnPlatform<float>(iOS: 4f, Android: 0, WinPhone: 0);
			label.Text = Text;
			label.TextColor = ColorFromHex(TextColor, default(Color));
			label.LineBreakMode = LineBreakMode.TailTruncation;
			label.HorizontalTextAlignment = GetTextAlignment(XAlign);
			label.VerticalTextAlignment = GetTextAlignment(YAlign);
            // Parsing ignores case, so "bold" maps to FontAttributes.Bold. An empty style means no
            // attributes.
            label.FontAttributes = string.IsNullOrEmpty(FontStyle) ? FontAttributes.None : (FontAttributes)Enum.Parse(typeof(FontAttributes), FontStyle, true);
            // Without a font name, the size comes from GetFontSize with an empty name and the
            // typeface falls back to DEFAULTFONT.
            if (string.IsNullOrEmpty(FontName))
            {
                label.Font = GetFontSize(FontSize, "").WithAttributes(label.FontAttributes);
                label.FontTypeFace = DEFAULTFONT;
            }
            else
            {
                label.Font = GetFontSize(FontSize, FontName).WithAttributes(label.FontAttributes);
                label.FontTypeFace = FontName;
            }
            // Only "underline", in any case, adds the underline effect; other decorations are
            // ignored.
            if (!string.IsNullOrEmpty(FontDecoration) && FontDecoration.ToLower() == "underline") {
				label.Effects.Add( Effect.Resolve("MiracleEffects.MiracleUnderlineEffect"));
			}
			return new ViewRendereResult() { View = label };
		}

	}
}
