/*
 * The option dialog, an OK dialog whose content is a DialogContent holding the option toggles. The
 * dialog passes itself to the content so that the GPS toggle can close it.
 */
using UnityEngine;
using app.ui.dialog;
using app.ui.dialog.parts;

namespace app.scene.maingame.menu.others.option
{
	public class Dialog : OKボタン付きダイアログ
	{
		public static Dialog create()
		{
			return app.ui.dialog.Dialog.create<Dialog>();
		}

		public Dialog setup()
		{
			setup(
				title: "オプションダイアログ",
				message: Messages.GetMessage("オプション"),
				onSetupContent: frame =>
				{
					frame.setupContent<DialogContent>(
						anchor =>
						{
							DialogContent content = DialogContent.create(anchor);
							content.setup(this);
							return content;
						}
					);
				},
				onOK: () =>
				{
				}
			);

			return this;
		}
	}
}
