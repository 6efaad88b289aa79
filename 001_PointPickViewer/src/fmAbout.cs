/*
 * About dialog that lays out its controls at runtime from the constructor arguments. The
 * constructor stores the application name, the version split on '.', and the memo lines, then
 * calls Init. Init colours the labels, centres the icon, name, version and button horizontally,
 * stacks them top to bottom, and fills both memo boxes through SetText. SetText strips tags from
 * each line and italicises the text that sat inside italic font tags. Only the first memo box
 * opens links that are clicked.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace PointPickViewer
{
	/// <summary>
	/// バージョン情報フォーム
	/// </summary>
	public partial class fmAbout : Form
	{
		/// <summary>バージョン情報</summary>
		private string[] VERSION;
		/// <summary>メモ</summary>
		private string[] MEMO = null;
		private string[] MEMO2 = null;
		private string APPLICATION = "";

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="clr">文字列色</param>
		/// <param name="app">ｱﾌﾟﾘﾌｫﾙﾀﾞ名</param>
		/// <param name="ver">ﾊﾞｰｼﾞｮﾝ</param>
		/// <param name="memo">Memo</param>
		public fmAbout(Color clr, string app, string ver, string[] memo, string[] memo2 = null)
		{
			InitializeComponent();
			this.APPLICATION = app;
			this.VERSION = ver.Split('.');
			// Must not be null, since Init sizes the first box from MEMO.Length; only memo2 may be
			// null.
			this.MEMO = memo;
			if (memo2 != null)
			{
				this.MEMO2 = memo2;
			}
			Init(clr);
			Load();
		}
		/// <summary>
		/// フォーム閉じた時のｲﾍﾞﾝﾄ
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void fmAbout_FormClosing(object sender, FormClosingEventArgs e)
		{
			GC.Collect();
		}
		/// <summary>
		/// フォーム表示時
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void fmAbout_Shown(object sender, EventArgs e)
		{
			btnClose.Focus();
		}
		/// <summary>
		/// Formの表示上Text随時位置変更
		/// </summary>
		/// <param name="clrString"></param>
		private void Init(Color clrString)
		{
			//TabIndex設定
			SetTabIndex();
			//色設定
			lblApplication.ForeColor = clrString;
			lblVersion.ForeColor = clrString;

			//LOGO位置変更
			pbxIcon.Left = (this.Width - pbxIcon.Width) / 2;
			//ｱﾌﾟﾘｹｰｼｮﾝ名表示
			lblApplication.Text = APPLICATION;
			// The label is AutoSize, so its width already fits the new text when it is centred.
			lblApplication.Left = (this.Width - lblApplication.Width) / 2;
			lblApplication.Top = pbxIcon.Top + pbxIcon.Height + 10;
			//バージョン表示(3桁)
			lblVersion.Text = "Ver. " + VERSION[0] + "." + VERSION[1] + "." + VERSION[2];
			lblVersion.Left = (this.Width - lblVersion.Width) / 2;
			lblVersion.Top = lblApplication.Top + lblApplication.Height + 5;

			//Memo表示 
			//Memoボックス表示位置，サイズ再設定
			rtxtMemo.Left = 15;
			rtxtMemo.Top = lblVersion.Top + lblVersion.Height + 15;
			rtxtMemo.Width = this.Width - 50;

			//表示クリア
			rtxtMemo.Clear();
			//文章表示
			SetText(rtxtMemo, HorizontalAlignment.Center, MEMO);
			// リンクを解釈
			rtxtMemo.DetectUrls = true;
			// 行数 x 高さ x 2 + 20
			rtxtMemo.Height = (int)(MEMO.Length * rtxtMemo.Font.Size * 2) + 20;

			//表示クリア
			rtxMemo2.Clear();
			//Memoボックス表示位置再設定
			rtxMemo2.Left = rtxtMemo.Left;
			rtxMemo2.Top = rtxtMemo.Top + rtxtMemo.Height + 5;
			rtxMemo2.Width = rtxtMemo.Width;
			//文章表示
			SetText(rtxMemo2, HorizontalAlignment.Left, MEMO2);
			// リンクを解釈
			rtxMemo2.DetectUrls = true;

			//Close
			btnClose.Top = rtxtMemo.Top + rtxtMemo.Height + rtxMemo2.Height + 15 * 2;
			btnClose.Left = (this.Width - btnClose.Width) / 2;
			//≪EVENT登録≫
			InitEvent();

			// Sets the outer form height, so the 50 pixels also cover the title bar and borders.
			this.Height = btnClose.Top + btnClose.Height + 50;
		}
		/// <summary>
		/// Eventをまとめて登録
		/// </summary>
		private void InitEvent()
		{
			btnClose.Click += new EventHandler(btnClose_Click);
			rtxtMemo.LinkClicked += new LinkClickedEventHandler(rtxtMemo_LinkClicked);
			// Handlers are attached here, and Init runs once from the constructor, so each is
			// attached once.
			Shown += new EventHandler(fmAbout_Shown);
			FormClosing += new FormClosingEventHandler(fmAbout_FormClosing);
		}
		/// <summary>
		/// TABがタブオーダー順に移動するように設定
		/// </summary>
		private void SetTabIndex()
		{
			int i = 0;
			btnClose.TabIndex = i++;
		}
		private void Load()
		{
		}

		/// <summary>
		/// ﾒﾓ書き込み
		/// </summary>
		/// <param name="rtx">書き込み先</param>
		/// <param name="align">書き込み文の配置方法</param>
		/// <param name="arrMemo">メモ内容</param>
		private void SetText(RichTextBox rtx, HorizontalAlignment align, string[] arrMemo)
		{
			if (arrMemo == null)
			{ return; }
			for (int i = 0; i < arrMemo.Length; i++)
			{
				// Alignment is set before the text is inserted so it applies to the new paragraph.
				rtx.SelectionAlignment = align;
				string sText = arrMemo[i];
				string[] arrTagWord = GetItalicWord(ref sText);
				rtx.SelectedText = sText + "\r\n";

				//italicタグってあった方がだけ処理続ける。
				if (arrTagWord.Length != 0)
				{
					for (int j = 0; j < arrTagWord.Length; j++)
					{
						// Find moves the selection, so the caret is saved here and restored
						// afterwards to let the next line append where the last one ended.
						int iSelectedText_Start = rtx.SelectionStart;
						int iSelectedText_Length = rtx.SelectionLength;
						int index = 0;
						while (true)
						{
							// Searches the whole box from index, so a word that also appears in an
							// earlier line is italicised there too. The index++ moves one past the
							// match start: a match at 10 resumes the search at 11.
							index = rtx.Find(arrTagWord[j], index, RichTextBoxFinds.None);
							if (index < 0)
							{ break; }
							Font currentFont = rtx.SelectionFont;
							Font newFont = new Font
							(
								currentFont.FontFamily,
								currentFont.Size,
								(currentFont.Style | FontStyle.Italic)
							);
							rtx.SelectionFont = newFont;
							currentFont.Dispose();
							newFont.Dispose();
							index++;
						}
						rtx.Select(iSelectedText_Start, iSelectedText_Length);
					}
				}
			}
		}

		/// <summary>
		/// italicと書かれたTAGで囲われている文字列を取得する
		/// </summary>
		/// <param name="retText">検索対象の文字列</param>
		/// <returns>italicと書かれたTAGで囲われている文字列</returns>
		private string[] GetItalicWord(ref string retText)
		{
			// regex
			const string REGEX_ITALIC_TAG = @"<font\s+[^>]*italic>(?<italic>.*?)</font>";

			// 返却するもの
			List<string> lstRet = new List<string>();
			lstRet.Clear();

			// itarica部分を見つける
			var matches = Regex.Matches(retText, REGEX_ITALIC_TAG, RegexOptions.IgnoreCase | RegexOptions.Singleline);
			// For example, "<font style=italic>Name</font> rest" yields "Name". The lazy .*? keeps
			// two tagged words on one line separate, and Singleline lets the match span newlines.
			foreach (Match match in matches)
			{
				lstRet.Add(match.Groups["italic"].Value);
			}

			// tagを消す
			retText = Regex.Replace(retText, "<.*?>", string.Empty);

			return lstRet.ToArray();
		}

		//ﾎﾞﾀﾝ、ﾘﾝｸ処理
		private void btnClose_Click(object sender, EventArgs e)
		{ this.DialogResult = DialogResult.OK; }
		private void rtxtMemo_LinkClicked(object sender, LinkClickedEventArgs e)
		{ Process.Start(e.LinkText); }
	}
}
