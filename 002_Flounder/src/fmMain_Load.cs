/*
 * Fills the detector, mask and calibration tabs from the shared configuration in CLS_SETUP and the
 * detector info held in m_stCalibrationDetector. The mask and calibration loads enable their
 * controls only when CLS_SETUP.CLS_IMG_OPE holds an image object list. Each of those two loads
 * logs its own exceptions instead of passing them on.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using clsImgAggrPrj;

namespace Flounder
{
	public partial class fmMain
	{
		// 各ControlをLoad

		// 【Setting】-【Comfig File】タブ
		private void LoadDetector()
		{
			// One detector name is appended per configured file type, with repainting suspended
			// between BeginUpdate and EndUpdate; the combo is not cleared here.
			cmbDetcName.BeginUpdate();
			for (int i = 0; i < CLS_SETUP.CLS_CONF_PRC.DETECTOR_INFO.FileType.Count; i++)
			{
				string strDetc = CLS_SETUP.CLS_CONF_PRC.DETECTOR_INFO.FileType[i].Name;
				cmbDetcName.Items.Add(strDetc);
			}
			cmbDetcName.EndUpdate();

			this.LoadCmbDetector();
			bool bNon = true;
			// bNon is true only when no image extension is set, and it is passed to the label
			// setter along with the extension.
			if (m_stCalibrationDetector.sImgExtension.Length > 0)
				bNon = false;

			lblImageExtension_SetText(this.lblDetcInputFileType, m_stCalibrationDetector.sImgExtension, bNon);
		}
		private void LoadMask()
		{
			// Control クリア
			this.btnMskSave.Enabled = false;
			this.grpMskValue.Enabled = false;
			this.btnMskPaint.Enabled = false;

			// DataBind
			try
			{
				// The mask buttons stay disabled unless an image object list exists. A null
				// CLS_IMG_OPE throws here and ends in the catch with the buttons still disabled.
				if ((CLS_SETUP.CLS_IMG_OPE.ImageObjectList != null))
				{
					this.btnMskSave.Enabled = true;
					this.grpMskValue.Enabled = true;
					this.btnMskPaint.Enabled = true;
				}

				lblDetector_SetText(emSelectTab.Mask, m_stCalibrationDetector);

				this.SetEnableMskModRange();

				string strPid = DEF_STR;
				string strUri = DEF_STR;
				string strProcessName = DEF_STR;
				string strConnetPass = DEF_STR;
				string strChildPid = DEF_STR;

				// pid
				if (m_iPid != 0)
				{
					strPid = m_iPid.ToString();

					// ProcessName
					strProcessName = "Az_" + m_sProcessName;

					// connetPass
					strConnetPass = clsCommonUtil.generatePassword(5);
				}

				lblMskPid.Text				= strPid;
				lblMskProcessName.Text		= strProcessName;
				lblMskProcessMarshal.Text	= strConnetPass;
				lblMskUri.Text				= strUri;

				lblMskChildPid.Text			= strChildPid;
				lblMskThreshold.Text        = DEF_STR;

				// The diagnostic headers and values are visible only in debug mode, and the server
				// start label is always hidden.
				lblMskHeadPid.Visible		= m_bDebug;
				lblMskPid.Visible			= m_bDebug;
				lblMskHeadUri.Visible		= m_bDebug;
				lblMskUri.Visible			= m_bDebug;
				lblMskHeadProcessName.Visible = m_bDebug;
				lblMskProcessName.Visible	= m_bDebug;
				lblMskHeadProcessMarshal.Visible = m_bDebug;
				lblMskProcessMarshal.Visible = m_bDebug;
				lblMskHeadChildPid.Visible  = m_bDebug;
				lblMskChildPid.Visible      = m_bDebug;
				lblMskHeadThreshold.Visible = m_bDebug;
				lblMskThreshold.Visible		= m_bDebug;
				lblMskServerStart.Visible   = false;
			}
			catch (Exception exc)
			{
				string sMsg = "Err LoadMask: " + exc.Message + "\r\n\r\n" + exc.StackTrace;
				CLS_LOG.HandleMessage(sMsg, true, true, m_bDebug);
			}
		}
		private void LoadCalibration()
		{
			// LockCalControl(false) runs first, and LockCalControl(true) runs only at the end when
			// an image object list exists. A failure before that point leaves the false state in
			// place.
			this.LockCalControl(false);
			this.InitCalibrant();
			this.SetMatch(0, true); // init

			int iIdx = 0;

			try
			{
				lblDetector_SetText(emSelectTab.Calibration, m_stCalibrationDetector);

				// iIdx stays -1 when no calibrant is configured, the combo is empty or the name is
				// absent, since IndexOf returns -1. SelectedIndex -1 leaves no calibrant selected.
				iIdx = (-1);
				if (CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Calibrant.Length > 0)
				{
					// config から取得
					string sCalibrat = CLS_SETUP.CLS_CONF_PRC.getCalibrantName(CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Calibrant);
					if (this.cmbCalibrant.Items.Count > 0)
					{
						iIdx = this.cmbCalibrant.Items.IndexOf(sCalibrat);
					}
				}

				BEFORE_CENTER.X = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Center.X;
				BEFORE_CENTER.Y = CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Center.Y;

				// Off the UI thread, each assignment is marshalled through Invoke, and both
				// branches set the same values in the same order. A value outside the ranges set
				// in InitCalibration, such as a tilt of 90 against the ±89 limit, makes the
				// NumericUpDown throw. The catch then logs it, and the remaining fields keep their
				// old values.
				if (this.InvokeRequired)
				{
					this.Invoke(new MethodInvoker(() => this.ntbWaveLength.ForeColor = Color.Black));
					this.Invoke(new MethodInvoker(() => this.ntbWaveLength.Value = (decimal)CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.WaveLength));
					this.Invoke(new MethodInvoker(() => this.ntbDistance.ForeColor = Color.Black));
					this.Invoke(new MethodInvoker(() => this.ntbDistance.Value = (decimal)CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Distance));
					this.Invoke(new MethodInvoker(() => this.ntbCenterX.ForeColor = Color.Black));
					this.Invoke(new MethodInvoker(() => this.ntbCenterX.Value = (decimal)CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Center.X));
					this.Invoke(new MethodInvoker(() => this.ntbCenterY.ForeColor = Color.Black));
					this.Invoke(new MethodInvoker(() => this.ntbCenterY.Value = (decimal)CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Center.Y));
					this.Invoke(new MethodInvoker(() => this.cmbCalibrant.SelectedIndex = iIdx));
					this.Invoke(new MethodInvoker(() => this.ntbHorizontal.ForeColor = Color.Black));
					this.Invoke(new MethodInvoker(() => this.ntbHorizontal.Value = (decimal)CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.SlopeH));
					this.Invoke(new MethodInvoker(() => this.ntbVertical.ForeColor = Color.Black));
					this.Invoke(new MethodInvoker(() => this.ntbVertical.Value = (decimal)CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.SlopeV));
					this.Invoke(new MethodInvoker(() => this.ntbSector.Value = (decimal)CALIBRATION_SECTOR_DEF));
				}
				else
				{
					this.ntbWaveLength.ForeColor = Color.Black;
					this.ntbWaveLength.Value = (decimal)CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.WaveLength;
					this.ntbDistance.ForeColor = Color.Black;
					this.ntbDistance.Value = (decimal)CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Distance;
					this.ntbCenterX.ForeColor = Color.Black;
					this.ntbCenterX.Value = (decimal)CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Center.X;
					this.ntbCenterY.ForeColor = Color.Black;
					this.ntbCenterY.Value = (decimal)CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.Center.Y;
					this.cmbCalibrant.SelectedIndex = iIdx;
					this.ntbHorizontal.ForeColor = Color.Black;
					this.ntbHorizontal.Value = (decimal)CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.SlopeH;
					this.ntbVertical.ForeColor = Color.Black;
					this.ntbVertical.Value = (decimal)CLS_SETUP.CLS_CONF_PRC.CONFIG_INFO.SlopeV;
					this.ntbSector.Value = (decimal)CALIBRATION_SECTOR_DEF;
				}

				if ((CLS_SETUP.CLS_IMG_OPE.ImageObjectList != null))
				{
					LockCalControl(true);
				}
			}
			catch (Exception exc)
			{
				string sMsg = "Err LoadCalibration: " + exc.Message + "\r\n\r\n" + exc.StackTrace;
				CLS_LOG.HandleMessage(sMsg, true, true, m_bDebug);
			}
		}
	}
}
