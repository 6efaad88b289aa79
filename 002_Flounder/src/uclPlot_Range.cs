using clsImgAggrPrj;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace Flounder
{
	public partial class uclPlot : UserControl
	{
		/// <summary>
		/// Only Subtract_1 supplies formula text; any other type leaves lblFormula1 visible with
		/// empty text. With a single line, the label is centred vertically in grpSub1 and pushed 5
		/// px down, e.g. group height 60 and label height 20 give Top = (60 - 20) / 2 + 5 = 25.
		/// </summary>
		private void SetSub1Formula(emSubtractType emSubType)
		{
			string text = "";
			string text2 = "";
			this.lblFormula1.Visible = false;
			this.lblFormula2.Visible = false;
			switch (emSubType)
			{
			case emSubtractType.Subtract_1:
				text = uclPlot.SUB1_FORMULA;
				break;
			}
			this.lblFormula1.Text = text;
			this.lblFormula2.Text = text2;
			this.lblFormula1.Visible = true;
			if (this.lblFormula2.Text.Length == 0)
			{
				this.lblFormula2.Visible = false;
				int num = (this.grpSub1.Height - this.lblFormula1.Height) / 2 + 5;
				this.lblFormula1.Top = num;
				return;
			}
			this.lblFormula2.Visible = true;
			// Two-line layout: fixed tops, with the second label's right edge lined up with the
			// first label's right edge.
			this.lblFormula1.Top = uclPlot.SUB1_FORMULA1_TOP;
			this.lblFormula2.Top = uclPlot.SUB1_FORMULA2_TOP;
			this.lblFormula2.Left = this.lblFormula1.Left + this.lblFormula1.Width - this.lblFormula2.Width;
		}

		/// <summary>
		/// Stores the new mode and rebuilds the setting groups; a None mode only hides
		/// grpSetting/grpExSetting. The full reset of ranges, excerpt, scroll and list runs when
		/// the previous mode was None, or when switching between Average and a non-Average mode. It
		/// does not run for Average to Average, or between two non-Average, non-None modes.
		/// </summary>
		public void SetPlotMode(emPlotMode emMode, emSubtractType emSubType)
		{
			bool flag = false;
			bool flag2 = false;
			bool flag3 = false;
			this.grpSetting.Visible = false;
			this.grpExSetting.Visible = false;
			// The previous mode must be captured before m_emPlotMode is overwritten, since the
			// reset decision compares old against new.
			emPlotMode emPlotMode = this.m_emPlotMode;
			this.m_emPlotMode = emMode;
			if (emMode != emPlotMode.None)
			{
				if (emMode == emPlotMode.Average)
				{
					flag3 = true;
				}
				if (emPlotMode == emPlotMode.None)
				{
					flag2 = !flag3;
				}
				else if (emPlotMode == emPlotMode.Average)
				{
					flag2 = true;
				}
				// Truth table: old None gives flag2 = !flag3, so any non-None new mode differs;
				// old Average gives flag2 true, so only a non-Average new mode differs; any other
				// old mode gives flag2 false, so only Average differs.
				if (flag2 ^ flag3)
				{
					flag = true;
				}
				this.pnlGraphDetails.Visible = false;
				this.btnDetClose.Enabled = false;
				this.SetGrpMode(emMode, emSubType);
				this.SetListPlotFile();
				bool flag4 = false;
				bool flag5 = false;
				// Tab 0 shows the main settings and tab 1 the excerpt settings; any other index
				// leaves both groups hidden.
				if (this.tabPlot.SelectedIndex == 0)
				{
					flag4 = true;
				}
				else if (this.tabPlot.SelectedIndex == 1)
				{
					flag5 = true;
				}
				this.grpSetting.Visible = flag4;
				this.grpExSetting.Visible = flag5;
				if (flag)
				{
					// The reset goes in this order: range labels back to the default text, the
					// excerpt value reloaded for the new mode, the main scroll reset, then the
					// file list redrawn for the selected tab.
					this.SetMainRangeXY(true);
					this.SetExcerptParam(false);
					this.ResetMainScroll();
					this.DrawPlotFileList(this.tabPlot.SelectedIndex, false);
				}
			}
		}

		/// <summary>
		/// Puts the two values in ascending order and rounds them to 5 decimals before storing them
		/// as floats. For example (3.2, 1.1234567) becomes 1.12346 for the first flag true and 3.2
		/// for false; the second flag is true here and false in the vertical variant.
		/// </summary>
		private void SetMainAreaValueHorizontal(double pos1, double pos2)
		{
			if (pos1 > pos2)
			{
				double num = pos1;
				pos1 = pos2;
				pos2 = num;
			}
			pos1 = Math.Round(pos1, 5, MidpointRounding.AwayFromZero);
			pos2 = Math.Round(pos2, 5, MidpointRounding.AwayFromZero);
			this.SetMainAreaValue(true, true, (float)pos1);
			this.SetMainAreaValue(false, true, (float)pos2);
		}

		private void SetMainAreaValueVartical(double pos1, double pos2)
		{
			if (pos1 > pos2)
			{
				double num = pos1;
				pos1 = pos2;
				pos2 = num;
			}
			pos1 = Math.Round(pos1, 5, MidpointRounding.AwayFromZero);
			pos2 = Math.Round(pos2, 5, MidpointRounding.AwayFromZero);
			this.SetMainAreaValue(true, false, (float)pos1);
			this.SetMainAreaValue(false, false, (float)pos2);
		}

		/// <summary>
		/// With bDef true the excerpt box and label show 0. Otherwise they show the excerpt value
		/// stored for the current plot mode, formatted with format code 7.
		/// </summary>
		private void SetExcerptParam(bool bDef)
		{
			double num = 0.0;
			this.SetExcerpt1stColParam(bDef);
			if (!bDef)
			{
				clsPlotEx excerptPlotDataMode = this.GetExcerptPlotDataMode(this.m_emPlotMode);
				num = this.GetExcerptValue(this.m_emPlotMode);
			}
			this.ntbExcVal.Value = (decimal)num;
			this.lbl_SetDouble(this.lblExcerpt, num, clsCommonUtil.getFormatToString(7), false);
		}

		/// <summary>
		/// The column caption stays DEF_STR unless defaults are not requested, the mode passes
		/// CheckExcerptValueMode, and the mode's s1stCol is non-empty. lblExX is then placed 5 px
		/// right of the header, using the header's width after its text changed.
		/// </summary>
		private void SetExcerpt1stColParam(bool bDef)
		{
			string text = uclPlot.DEF_STR;
			if (!bDef && this.CheckExcerptValueMode(this.m_emPlotMode))
			{
				clsPlotEx excerptPlotDataMode = this.GetExcerptPlotDataMode(this.m_emPlotMode);
				if (excerptPlotDataMode.s1stCol.Length > 0)
				{
					text = excerptPlotDataMode.s1stCol;
				}
			}
			this.lblExSet1col.Text = text;
			this.lblExXHead.Text = text + ":";
			this.lblExX.Left = this.lblExXHead.Left + this.lblExXHead.Width + 5;
		}

		/// <summary>
		/// Defaults use NaN for all four coordinates, so SetMainRange falls back to DEF_STR
		/// whenever checkDoubleValueEnable rejects them. Y is always passed as logarithmic, so the
		/// stored Y values are base-10 exponents, while X follows LOG_MODE_X.
		/// </summary>
		private void SetMainRangeXY(bool bDef)
		{
			double num = 0.0;
			double num2 = 0.0;
			double num3 = 0.0;
			double num4 = 0.0;
			if (bDef)
			{
				num = (num2 = (num3 = (num4 = double.NaN)));
			}
			else
			{
				PointF mainAreaValueStart = this.GetMainAreaValueStart(this.m_emPlotMode);
				PointF mainAreaValueLast = this.GetMainAreaValueLast(this.m_emPlotMode);
				num = (double)mainAreaValueStart.X;
				num2 = (double)mainAreaValueStart.Y;
				num3 = (double)mainAreaValueLast.X;
				num4 = (double)mainAreaValueLast.Y;
			}
			this.SetMainRange(true, this.LOG_MODE_X, num, num3);
			this.SetMainRange(false, true, num2, num4);
		}

		/// <summary>
		/// Both ends must pass checkDoubleValueEnable or the label shows DEF_STR. In log mode the
		/// stored exponents are turned back into values, e.g. start 2 and last 3 show as 100 and
		/// 1000 before formatting. The range label is right-aligned to x = 300 and its header sits
		/// 3 px to its left.
		/// </summary>
		private void SetMainRange(bool bFlgX, bool bLog, double start, double last)
		{
			double num = start;
			double num2 = last;
			string text = uclPlot.DEF_STR;
			Label label = null;
			Label label2 = null;
			if (bFlgX)
			{
				label = this.lblMainHeadX;
				label2 = this.lblMainRangeX;
			}
			else
			{
				label = this.lblMainHeadY;
				label2 = this.lblMainRangeY;
			}
			if (clsCommonUtil.checkDoubleValueEnable(start) && clsCommonUtil.checkDoubleValueEnable(last))
			{
				if (bLog)
				{
					num = Math.Pow(10.0, num);
					num2 = Math.Pow(10.0, num2);
				}
				text = "[" + this.GetStrMainPlotValue(bFlgX, num) + "] - [" + this.GetStrMainPlotValue(bFlgX, num2) + "]";
			}
			label2.Text = text;
			label2.Left = 300 - label2.Width;
			label.Left = label2.Left - (label.Width + 3);
		}

		/// <summary>
		/// Width must be set before height, as two independent steps.
		/// </summary>
		private void SetMainScroll()
		{
			this.SetMainScrollWidth();
			this.SetMainScrollHeight();
		}

		/// <summary>
		/// Returns early if any of the four corner coordinates fails the check. X is rounded to 5
		/// decimals; in log mode it becomes hundredths of a decade, e.g. start 1.234 and last 2.5
		/// give 123 and 250, so LargeChange is 127. In linear mode the raw difference is used, e.g.
		/// 2 to 5.5 gives 3.5, and LargeChange becomes 4. A negative width is clamped to 0.
		/// </summary>
		private void SetMainScrollWidth()
		{
			PointF mainAreaValueStart = this.GetMainAreaValueStart(this.m_emPlotMode);
			PointF mainAreaValueLast = this.GetMainAreaValueLast(this.m_emPlotMode);
			if (!clsCommonUtil.checkDoubleValueEnable((double)mainAreaValueStart.X) || !clsCommonUtil.checkDoubleValueEnable((double)mainAreaValueStart.Y) || !clsCommonUtil.checkDoubleValueEnable((double)mainAreaValueLast.X) || !clsCommonUtil.checkDoubleValueEnable((double)mainAreaValueLast.Y))
			{
				return;
			}
			double num = Math.Round((double)mainAreaValueStart.X, 5, MidpointRounding.AwayFromZero);
			double num2 = Math.Round((double)mainAreaValueLast.X, 5, MidpointRounding.AwayFromZero);
			if (this.LOG_MODE_X)
			{
				num = Math.Round(num * 100.0, 0, MidpointRounding.AwayFromZero);
				num2 = Math.Round(num2 * 100.0, 0, MidpointRounding.AwayFromZero);
			}
			this.m_dMainScrolWidth = num2 - num;
			if (this.m_dMainScrolWidth < 0.0)
			{
				this.m_dMainScrolWidth = 0.0;
			}
			try
			{
				// ScrollBar.Value throws ArgumentOutOfRangeException outside Minimum..Maximum.
				// Such a failure is reported in a message box, and the before-value is then left
				// unchanged.
				this.sclhPlot.LargeChange = (int)Math.Round(this.m_dMainScrolWidth, 0, MidpointRounding.AwayFromZero);
				this.sclhPlot.Value = (int)this.GetMainScrollHorizontalValue((double)mainAreaValueStart.X);
				this.m_iMainScrolBeforeHoriValue = this.sclhPlot.Value;
			}
			catch (Exception e)
			{
				clsCommonUtil.showMsg(e.Message, MessageBoxButtons.OK);
			}
		}

		/// <summary>
		/// Y is always scaled by 100, e.g. start -1.5 and last 2.25 give -150 and 225, a height of
		/// 375. Maximum and Minimum are only ever widened to take in the range, never narrowed.
		/// </summary>
		private void SetMainScrollHeight()
		{
			PointF mainAreaValueStart = this.GetMainAreaValueStart(this.m_emPlotMode);
			PointF mainAreaValueLast = this.GetMainAreaValueLast(this.m_emPlotMode);
			if (!clsCommonUtil.checkDoubleValueEnable((double)mainAreaValueStart.X) || !clsCommonUtil.checkDoubleValueEnable((double)mainAreaValueStart.Y) || !clsCommonUtil.checkDoubleValueEnable((double)mainAreaValueLast.X) || !clsCommonUtil.checkDoubleValueEnable((double)mainAreaValueLast.Y))
			{
				return;
			}
			double num = Math.Round((double)mainAreaValueStart.Y, 5, MidpointRounding.AwayFromZero);
			double num2 = Math.Round((double)mainAreaValueLast.Y, 5, MidpointRounding.AwayFromZero);
			num = Math.Round(num * 100.0, 0, MidpointRounding.AwayFromZero);
			num2 = Math.Round(num2 * 100.0, 0, MidpointRounding.AwayFromZero);
			if ((double)this.sclvPlot.Maximum < num2)
			{
				this.sclvPlot.Maximum = (int)num2;
			}
			if ((double)this.sclvPlot.Minimum > num)
			{
				this.sclvPlot.Minimum = (int)num;
			}
			this.m_dMainScrolHeight = num2 - num;
			if (this.m_dMainScrolHeight < 0.0)
			{
				this.m_dMainScrolHeight = 0.0;
			}
			try
			{
				this.sclvPlot.LargeChange = (int)Math.Round(this.m_dMainScrolHeight, 0, MidpointRounding.AwayFromZero);
				// The vertical position comes from the last (upper) Y value, because the scroll
				// axis is inverted.
				this.sclvPlot.Value = (int)this.GetMainScrollVarticalValue((double)mainAreaValueLast.Y);
				this.m_iMainScrolBeforeVertValue = this.sclvPlot.Value;
			}
			catch (Exception e)
			{
				clsCommonUtil.showMsg(e.Message, MessageBoxButtons.OK);
			}
		}

		/// <summary>
		/// Rounds to 5 decimals, scales by 100 only in log mode, then rounds to an integer; e.g.
		/// 1.234567 in log mode gives 1.23457, then 123.457, then 123.
		/// </summary>
		private int GetMainScrollHorizontalValue(double St)
		{
			double num = Math.Round(St, 5, MidpointRounding.AwayFromZero);
			if (this.LOG_MODE_X)
			{
				num *= 100.0;
			}
			double num2 = num;
			num2 = Math.Round(num2, 0, MidpointRounding.AwayFromZero);
			return (int)num2;
		}

		/// <summary>
		/// Higher Y values give smaller scroll values: the distance below MAIN_ALL_VAL_Y.Max in
		/// hundredths, offset by MAIN_SCRL_MIN_Y. For example Max 3, Lt 2.25 and minimum 0 give (3
		/// - 2.25) * 100 = 75.
		/// </summary>
		private int GetMainScrollVarticalValue(double Lt)
		{
			double num = Math.Round(Lt, 5, MidpointRounding.AwayFromZero);
			double num2 = this.MAIN_ALL_VAL_Y.Max - num;
			num2 *= 100.0;
			double num3 = (double)this.MAIN_SCRL_MIN_Y + num2;
			num3 = Math.Round(num3, 0, MidpointRounding.AwayFromZero);
			return (int)num3;
		}

		/// <summary>
		/// Turns a vertical scroll value back into a top Y value using MAIN_SCRL_MAX_Y. For example
		/// scroll 75 with minimum 0 and maximum 300 gives (300 - 75) / 100 = 2.25.
		/// </summary>
		private double SetMainScrollVarticalLtValue(int scrlValue)
		{
			double num = (double)(scrlValue - this.MAIN_SCRL_MIN_Y);
			double num2 = (double)this.MAIN_SCRL_MAX_Y - num;
			num2 /= 100.0;
			return num2;
		}

		/// <summary>
		/// Each BringToFront puts the control on top of its siblings, so the call order sets the
		/// stacking and pnlHidden ends up topmost.
		/// </summary>
		private void SetCtrl_ZOrder()
		{
			this.tabPlot.BringToFront();
			this.dgvPlotFile.BringToFront();
			this.pnlPltScale.BringToFront();
			this.pnlAction.BringToFront();
			this.pnlInformation.BringToFront();
			this.grpAveCal.BringToFront();
			this.grpSub1.BringToFront();
			this.grpSub2.BringToFront();
			this.chtMain.BringToFront();
			this.sclhPlot.BringToFront();
			this.sclvPlot.BringToFront();
			this.pnlChartRange.BringToFront();
			this.pnlGraphDetails.BringToFront();
			this.pnlDummy.BringToFront();
			this.pnlHidden.BringToFront();
		}

		/// <summary>
		/// The counter restarts at 0 for each group of controls; TabIndex orders controls only
		/// among siblings of the same parent.
		/// </summary>
		private void SetTabIndex()
		{
			int num = 0;
			this.tabPlot.TabIndex = num++;
			this.pnlPltScale.TabIndex = num++;
			this.pnlInformation.TabIndex = num++;
			this.dgvPlotFile.TabIndex = num++;
			this.btnChecked.TabIndex = num++;
			this.btnUnchecked.TabIndex = num++;
			this.btnLineDetails.TabIndex = num++;
			this.btnListRedraw.TabIndex = num++;
			this.btnListClear.TabIndex = num++;
			num = 0;
			this.chtMain.TabIndex = num++;
			this.ckbPlotLog.TabIndex = num++;
			num = 0;
			this.ntbExcVal.TabIndex = num++;
			this.btnExPlot.TabIndex = num++;
			this.btnExOutput.TabIndex = num++;
			this.chtExcerpt.TabIndex = num++;
			num = 0;
			this.btnInfoClose.TabIndex = num++;
		}

		/// <summary>
		/// Replaces the main chart's areas with a single new area. One shared axis setup is applied
		/// to both axes: no grids or ticks, no zoom, no built-in scroll bar, and NaN limits and
		/// view so the chart sizes itself. It ends by clearing the detail labels.
		/// </summary>
		public void InitPlot()
		{
			ChartArea chartArea = new ChartArea();
			if (this.chtMain.Series.Count > 0)
			{
				this.chtMain.Series.Clear();
			}
			if (this.chtMain.ChartAreas.Count > 0)
			{
				this.chtMain.ChartAreas.Clear();
			}
			this.chtMain.ChartAreas.Add(chartArea);
			Action<Axis> action = delegate(Axis axisInfo)
			{
				axisInfo.IsLabelAutoFit = true;
				axisInfo.IsLogarithmic = false;
				axisInfo.LabelAutoFitMaxFontSize = 7;
				axisInfo.LabelAutoFitMinFontSize = 6;
				axisInfo.LabelAutoFitStyle = LabelAutoFitStyles.DecreaseFont;
				axisInfo.LabelStyle.ForeColor = this.ForeColor;
				axisInfo.TitleForeColor = this.ForeColor;
				axisInfo.MajorGrid.Enabled = false;
				axisInfo.MajorGrid.Interval = 1.0;
				axisInfo.MajorGrid.LineColor = Color.Gray;
				axisInfo.MajorTickMark.Enabled = false;
				axisInfo.MinorGrid.Enabled = false;
				axisInfo.MinorGrid.LineColor = Color.Gainsboro;
				axisInfo.MinorGrid.Interval = 0.5;
				axisInfo.MinorTickMark.Enabled = false;
				axisInfo.Interval = 1.0;
				axisInfo.ScrollBar.Enabled = false;
				axisInfo.ScrollBar.Size = 13.0;
				axisInfo.ScrollBar.ButtonStyle = ScrollBarButtonStyles.SmallScroll;
				axisInfo.ScrollBar.IsPositionedInside = true;
				axisInfo.ScrollBar.BackColor = Color.White;
				axisInfo.ScrollBar.ButtonColor = Color.FromArgb(70, Color.Silver);
				axisInfo.ScrollBar.LineColor = Color.Black;
				axisInfo.ScaleView.Zoomable = false;
				axisInfo.ScaleView.ZoomReset();
				axisInfo.Maximum = double.NaN;
				axisInfo.Minimum = double.NaN;
				axisInfo.ScaleView.SmallScrollSize = double.NaN;
				axisInfo.ScaleView.Position = double.NaN;
				axisInfo.ScaleView.Size = double.NaN;
			};
			action(this.chtMain.ChartAreas[0].AxisY);
			action(this.chtMain.ChartAreas[0].AxisX);
			this.chtMain.ChartAreas[0].CursorX.AutoScroll = false;
			this.chtMain.ChartAreas[0].CursorY.AutoScroll = false;
			// Auto must be off for the fixed inner plot position, given as percentages of the
			// chart area, to take effect.
			this.chtMain.ChartAreas[0].InnerPlotPosition.Auto = false;
			this.chtMain.ChartAreas[0].InnerPlotPosition.Width = 90f;
			this.chtMain.ChartAreas[0].InnerPlotPosition.Height = 95f;
			this.chtMain.ChartAreas[0].InnerPlotPosition.X = 8f;
			this.chtMain.ChartAreas[0].InnerPlotPosition.Y = 0f;
			this.chtMain.AntiAliasing = AntiAliasingStyles.None;
			this.chtMain.Series.Clear();
			this.chtMain.Legends.Clear();
			this.InitDetailsParam();
		}

		/// <summary>
		/// Same rebuild for the excerpt chart, but here the major grid is on and zoom is enabled.
		/// The cursors also auto-scroll, without user selection. X labels are staggered, while Y
		/// labels shrink to fit.
		/// </summary>
		public void InitPlotEx()
		{
			ChartArea chartArea = new ChartArea();
			if (this.chtExcerpt.Series.Count > 0)
			{
				this.chtExcerpt.Series.Clear();
			}
			if (this.chtExcerpt.ChartAreas.Count > 0)
			{
				this.chtExcerpt.ChartAreas.Clear();
			}
			this.chtExcerpt.ChartAreas.Add(chartArea);
			Action<Axis> action = delegate(Axis axisInfo)
			{
				axisInfo.IsLabelAutoFit = true;
				axisInfo.IsLogarithmic = false;
				axisInfo.LabelAutoFitMaxFontSize = 7;
				axisInfo.LabelAutoFitMinFontSize = 7;
				axisInfo.LabelStyle.ForeColor = this.ForeColor;
				axisInfo.TitleForeColor = this.ForeColor;
				axisInfo.MajorGrid.Enabled = true;
				axisInfo.MinorGrid.Enabled = false;
				axisInfo.Interval = double.NaN;
				axisInfo.ScrollBar.Size = 13.0;
				axisInfo.ScrollBar.ButtonStyle = ScrollBarButtonStyles.SmallScroll;
				axisInfo.ScrollBar.IsPositionedInside = true;
				axisInfo.ScrollBar.BackColor = Color.White;
				axisInfo.ScrollBar.ButtonColor = Color.FromArgb(70, Color.Silver);
				axisInfo.ScrollBar.LineColor = Color.Black;
				axisInfo.ScaleView.Zoomable = true;
				axisInfo.ScaleView.ZoomReset();
				axisInfo.Maximum = double.NaN;
				axisInfo.Minimum = double.NaN;
				axisInfo.ScaleView.SmallScrollSize = double.NaN;
				axisInfo.ScaleView.Position = double.NaN;
				axisInfo.ScaleView.Size = double.NaN;
			};
			action(this.chtExcerpt.ChartAreas[0].AxisY);
			action(this.chtExcerpt.ChartAreas[0].AxisX);
			this.chtExcerpt.ChartAreas[0].AxisX.LabelAutoFitStyle = LabelAutoFitStyles.StaggeredLabels;
			this.chtExcerpt.ChartAreas[0].AxisY.LabelAutoFitStyle = LabelAutoFitStyles.DecreaseFont;
			this.chtExcerpt.ChartAreas[0].CursorX.AutoScroll = true;
			this.chtExcerpt.ChartAreas[0].CursorY.AutoScroll = true;
			this.chtExcerpt.ChartAreas[0].CursorX.IsUserSelectionEnabled = false;
			this.chtExcerpt.ChartAreas[0].CursorY.IsUserSelectionEnabled = false;
			this.chtExcerpt.ChartAreas[0].InnerPlotPosition.Auto = false;
			this.chtExcerpt.ChartAreas[0].InnerPlotPosition.Width = 85f;
			this.chtExcerpt.ChartAreas[0].InnerPlotPosition.Height = 90f;
			this.chtExcerpt.ChartAreas[0].InnerPlotPosition.X = 10f;
			this.chtExcerpt.ChartAreas[0].InnerPlotPosition.Y = 3f;
			this.chtExcerpt.ChartAreas[0].AxisX.Interval = double.NaN;
			this.chtExcerpt.ChartAreas[0].AxisX.MajorGrid.LineColor = Color.LightGray;
			this.chtExcerpt.AntiAliasing = AntiAliasingStyles.None;
			this.chtExcerpt.Series.Clear();
			this.chtExcerpt.Legends.Clear();
		}

		/// <summary>
		/// Closes the details panel at once and shrinks pnlDummy to 1×1. It also clears the grid's
		/// current cell and selection, so no row stays highlighted.
		/// </summary>
		private void InitGraphDetails()
		{
			this.pnlGraphDetails.Visible = false;
			this.pnlDummy.Visible = false;
			this.m_bGraphDetailsOpen = false;
			this.m_iOpenCloseAnimationNow = -1;
			this.pnlDummy.Width = 1;
			this.pnlDummy.Height = 1;
			this.dgvPlotFile.CurrentCell = null;
			this.dgvPlotFile.ClearSelection();
		}

		/// <summary>
		/// Clears only the data of the current mode; any mode other than Average or Subtract is
		/// left untouched.
		/// </summary>
		public void InitPlotData()
		{
			emPlotMode emPlotMode = this.m_emPlotMode;
			if (emPlotMode == emPlotMode.Average)
			{
				this.InitPlotAveData();
				return;
			}
			if (emPlotMode != emPlotMode.Subtract)
			{
				return;
			}
			this.InitPlotSubData();
		}

		private void InitPlotAveData()
		{
			this.PLOT_MAIN_AVE.Clear();
			this.PLOT_EX_AVE.Clear();
			this.m_dPlotAveExcerpt = 0.0;
		}

		private void InitPlotSubData()
		{
			this.PLOT_MAIN_SUB.Clear();
			this.PLOT_EX_SUB.Clear();
			this.m_dPlotSubExcerpt = 0.0;
		}

		/// <summary>
		/// Sets every details, file and excerpt-point label to DEF_STR and every numeric label to
		/// 0. It then places the hidden colour line over lblColor, 1 px higher.
		/// </summary>
		private void InitDetailsParam()
		{
			this.lblSet1col.Text = uclPlot.DEF_STR;
			this.lblSet2col.Text = uclPlot.DEF_STR;
			this.lblSetCenter.Text = uclPlot.DEF_STR;
			this.lblSetDate.Text = uclPlot.DEF_STR;
			this.lblSetDistance.Text = uclPlot.DEF_STR;
			this.lblSetFile.Text = uclPlot.DEF_STR;
			this.lblSetTilts.Text = uclPlot.DEF_STR;
			this.lblSetWL.Text = uclPlot.DEF_STR;
			this.lblCellFile.Text = uclPlot.DEF_STR;
			this.lblBackFile.Text = uclPlot.DEF_STR;
			this.lblSmpFile.Text = uclPlot.DEF_STR;
			this.lbl_SetDouble(this.lblPhi, 0.0, "", true);
			this.lbl_SetDouble(this.lblPsv, 0.0, "", true);
			this.lbl_SetDouble(this.lblConversionFactor, 0.0, "", true);
			this.lbl_SetDouble(this.lblCellMulti, 0.0, "", true);
			this.lbl_SetDouble(this.lblBackMulti, 0.0, "", true);
			this.lbl_SetDouble(this.lblSmpMulti, 0.0, "", true);
			this.lbl_SetDouble(this.lblSmpConc, 0.0, "", true);
			this.lblFileName.Text = uclPlot.DEF_STR;
			this.lblFileNum.Text = uclPlot.DEF_STR;
			this.lblAveFiles.Text = uclPlot.DEF_STR;
			this.lblExId.Text = uclPlot.DEF_STR;
			this.lblExName.Text = uclPlot.DEF_STR;
			this.lblExFile.Text = uclPlot.DEF_STR;
			this.lblExX.Text = uclPlot.DEF_STR;
			this.lblExY.Text = uclPlot.DEF_STR;
			this.lblExXHead.Text = "---:";
			this.lblExX.Left = this.lblExXHead.Left + this.lblExXHead.Width + 5;
			Font font = new Font("MS UI Gothic", 9f, FontStyle.Regular);
			this.lblColor.Font = font;
			this.lblColor.Text = uclPlot.DEF_STR;
			this.pbxColorLine.Left = this.lblColor.Left;
			this.pbxColorLine.Top = this.lblColor.Top - 1;
			this.pbxColorLine.Visible = false;
		}

		/// <summary>
		/// Unlike InitDetailsParam, this leaves lblSet1col, lblFileName and the excerpt labels as
		/// they are, and it also hides pnlSubtract.
		/// </summary>
		private void ResetParam()
		{
			this.lblSet2col.Text = uclPlot.DEF_STR;
			this.lblSetCenter.Text = uclPlot.DEF_STR;
			this.lblSetDate.Text = uclPlot.DEF_STR;
			this.lblSetDistance.Text = uclPlot.DEF_STR;
			this.lblSetFile.Text = uclPlot.DEF_STR;
			this.lblSetTilts.Text = uclPlot.DEF_STR;
			this.lblSetWL.Text = uclPlot.DEF_STR;
			this.lblCellFile.Text = uclPlot.DEF_STR;
			this.lblBackFile.Text = uclPlot.DEF_STR;
			this.lblSmpFile.Text = uclPlot.DEF_STR;
			this.lbl_SetDouble(this.lblPhi, 0.0, "", true);
			this.lbl_SetDouble(this.lblPsv, 0.0, "", true);
			this.lbl_SetDouble(this.lblConversionFactor, 0.0, "", true);
			this.lbl_SetDouble(this.lblCellMulti, 0.0, "", true);
			this.lbl_SetDouble(this.lblBackMulti, 0.0, "", true);
			this.lbl_SetDouble(this.lblSmpConc, 0.0, "", true);
			this.lbl_SetDouble(this.lblSmpMulti, 0.0, "", true);
			this.lblFileNum.Text = uclPlot.DEF_STR;
			this.lblAveFiles.Text = uclPlot.DEF_STR;
			Font font = new Font("MS UI Gothic", 9f, FontStyle.Regular);
			this.lblColor.Font = font;
			this.lblColor.Text = uclPlot.DEF_STR;
			this.pbxColorLine.Visible = false;
			this.pnlSubtract.Visible = false;
		}

		private void InitExPointDetails()
		{
			this.lblExId.Text = uclPlot.DEF_STR;
			this.lblExName.Text = uclPlot.DEF_STR;
			this.lblExFile.Text = uclPlot.DEF_STR;
			this.lblExX.Text = uclPlot.DEF_STR;
			this.lblExY.Text = uclPlot.DEF_STR;
		}

		/// <summary>
		/// Every call subscribes the handlers again, so this must run once per control, or each
		/// handler fires once per call. The Checked and Unchecked buttons share the
		/// btnChecked_Click handler.
		/// </summary>
		private void InitEvent()
		{
			this.btnListClear.Click += this.btnListClear_Click;
			this.btnInfoClose.Click += this.btnInfoClose_Click;
			this.btnListRedraw.Click += this.btnListRedraw_Click;
			this.btnExOutput.Click += this.btnExOutput_Click;
			this.btnExPlot.Click += this.btnExPlot_Click;
			this.btnDetClose.Click += this.btnDetClose_Click;
			this.btnDetClose.MouseEnter += this.btnDetClose_MouseEnter;
			this.btnLineDetails.Click += this.btnLineDetails_Click;
			this.btnUnchecked.Click += this.btnChecked_Click;
			this.btnChecked.Click += this.btnChecked_Click;
			this.tabPlot.SelectedIndexChanged += this.tabPlot_SelectedIndexChanged;
			this.sclvPlot.Scroll += this.sclvPlot_Scroll;
			this.sclhPlot.Scroll += this.sclhPlot_Scroll;
			this.ckbPlotLog.CheckedChanged += this.ckbPlotLog_CheckedChanged;
			this.chtMain.Paint += this.chtMain_Paint;
			this.chtMain.MouseCaptureChanged += this.chtMain_MouseCaptureChanged;
			this.chtMain.MouseClick += this.chtMain_MouseClick;
			this.chtMain.MouseDown += this.chtMain_MouseDown;
			this.chtMain.MouseMove += this.chtMain_MouseMove;
			this.chtMain.MouseUp += this.chtMain_MouseUp;
			this.chtMain.MouseWheel += this.chtMain_MouseWheel;
			this.chtExcerpt.MouseWheel += this.chtExcerpt_MouseWheel;
			this.chtExcerpt.MouseClick += this.chtExcerpt_MouseClick;
			this.chtExcerpt.MouseMove += this.chtExcerpt_MouseMove;
			this.ntbExcVal.Enter += clsGuiUtil.control_Enter;
			this.ntbExcVal.Leave += clsGuiUtil.ntb_Leave;
			this.dgvPlotFile.CellValueChanged += this.dgvPlotFile_CellValueChanged;
			this.dgvPlotFile.CurrentCellDirtyStateChanged += this.dgvPlotFile_CurrentCellDirtyStateChanged;
			this.dgvPlotFile.CellContentClick += this.dgvPlotFile_CellContentClick;
			this.dgvPlotFile.RowEnter += this.dgvPlotFile_RowEnter;
			this.dgvPlotFile.DragDrop += this.dgvPlotFile_DragDrop;
			this.dgvPlotFile.DragEnter += clsGuiUtil.dgv_DragEnter;
			this.dgvPlotFile.MouseUp += this.dgvPlotFile_MouseUp;
			this.pnlGraphDetails.MouseCaptureChanged += this.pnlGraphDetails_MouseCaptureChanged;
			this.pnlGraphDetails.MouseDown += this.pnlGraphDetails_MouseDown;
			this.pnlGraphDetails.MouseEnter += this.pnlGraphDetails_MouseEnter;
			this.pnlGraphDetails.MouseMove += this.pnlGraphDetails_MouseMove;
			this.pnlGraphDetails.MouseUp += this.pnlGraphDetails_MouseUp;
			this.pnlPltScale.MouseDown += this.pnlPltScale_MouseDown;
			this.tmOpenClose.Tick += this.tmOpenClose_Tick;
		}

		/// <summary>
		/// Sets both axis ranges to 0 to 0 before InitMainScroll runs.
		/// </summary>
		private void InitMainAreaValue()
		{
			this.SetMainAreaValueHorizontal(0.0, 0.0);
			this.SetMainAreaValueVartical(0.0, 0.0);
			this.InitMainScroll();
		}

		private void ResetShowExArea()
		{
			this.EXCERPT_SCL_AREA_VL_ST = 0.0;
			this.EXCERPT_SCL_AREA_VL_LT = 0.0;
		}

		private void ResetMainMsCapVal()
		{
			this.MS_CAP_1 = default(PointF);
			this.MS_CAP_2 = default(PointF);
		}

		/// <summary>
		/// Rounds the value to a number of decimals taken from the data minimum. For Y, Min -2.3
		/// gives |floor(-2.3) - 3| = 6 decimals, and Min 5.7 gives |5 - 3| = 2. For X this applies
		/// only in log mode; linear X gets 0 decimals, i.e. an integer.
		/// </summary>
		private string GetStrMainPlotValue(bool flgX, double value)
		{
			string empty = string.Empty;
			double num = 0.0;
			if (flgX)
			{
				if (this.LOG_MODE_X)
				{
					num = Math.Abs(Math.Floor(this.MAIN_ALL_VAL_X.Min) - 3.0);
				}
			}
			else
			{
				num = Math.Abs(Math.Floor(this.MAIN_ALL_VAL_Y.Min) - 3.0);
			}
			double num2 = Math.Round(value * Math.Pow(10.0, num), 0, MidpointRounding.AwayFromZero) / Math.Pow(10.0, num);
			empty = this.GetScaleStr(num2, false);
			return empty;
		}
	}
}
