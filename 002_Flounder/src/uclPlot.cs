/*
 * Implements a plot user control with a main chart tab, an excerpt tab, a details panel, a scale
 * read-out panel, chart scroll bars and a file check-list grid. The constructor captures both
 * chart sizes and the parent fmMain. Init must be called next: it reads colours from that form,
 * lays out every panel and group, then runs InitMain and InitExcerpt and clears the grid and scale
 * labels. Mouse-capture corners and whole-data ranges are kept in log-10 units. SetMainScaleParam
 * raises the corners to powers of ten for display, and ResetMainScroll multiplies the ranges by
 * 100 into integer scroll-bar bounds. GetPlotMode turns a plot type into a mode and subtype, and
 * SetGrpMode shows the matching calculation group box.
 */
using clsImgAggrPrj;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using static Flounder.Properties.Resources;

namespace Flounder
{
    public partial class uclPlot : UserControl
    {
        #region 定数

        /// <summary>
        /// Init applies these two values as the control's fixed size.
        /// </summary>
        private const int MINE_WIDTH = 635;                 //コントロールの幅
        private const int MINE_HEIGHT = 660;                //コントロールの高さ

        /// <summary>
        /// Init gives this width to tabPlot, and pnlInfo then copies it, so both are 606 pixels
        /// wide.
        /// </summary>
        private const int PANEL_GRAPHDETAILS_WIDTH = 606;    //設定パネル開閉時の幅
        private const int PANEL_GRAPHDETAILS_HEIGHT = 90;   //設定パネル開閉時の高さ
        /// <summary>
        /// SetGrpMode resets chtMain to this height on every call, and the vertical scroll bar then
        /// copies it.
        /// </summary>
        private const int CHTMAIN_HEIGHT = 330;             //plotの高さ
        private const int GRPAVECAL_HEIGHT = 63;            //grpAveCalの高さ

        /// <summary>
        /// Base offset for the layout in Init: pnlPltScale sits at 96 + 299 = 395 and dgvPlotFile
        /// at 96 + 407 = 503.
        /// </summary>
        private const int CHTMAIN_TOP = 96;                 //かたちグラフの上端
        /// <summary>
        /// SetGrpMode uses this top for chtMain in every mode, so the chart always moves up to 33.
        /// </summary>
        private const int CHTMAIN_NON_TOP = 33;             //plotがない場合に設定の分だけ開けない
        private const int PNLCHTRANGE_TOP = 69;             //pnlInformationの上端
        /// <summary>
        /// SetGrpMode always puts pnlChartRange at this top, above the chart at CHTMAIN_NON_TOP.
        /// </summary>
        private const int PNLCHTRANGE_NON_TOP = 3;          //pnlInformationがない場合に設定の分だけ開けない
        /// <summary>
        /// Init places grpAveCal at this origin, and grpSub1 and grpSub2 copy it.
        /// </summary>
        private const int GRPINFO_LEFT = 6;                 //模擬ある場合のグループ左端
        /// <summary>
        /// InitMain also uses this value as the top of btnDetClose.
        /// </summary>
        private const int GRPINFO_TOP = 2;                  //模擬ある場合のグループ上端
        private const int SUB1_FORMULA1_TOP = 19;           //数式１行だけの場合の上端
        private const int SUB1_FORMULA2_TOP = 39;           //数式２行ある場合の上端
  
        //グループ<減算>表示文字
        private const string SUB1_FORMULA
            = "I(export) = [ I(Sample) * Multi ] - [ I(Background) * Multi ]";

        /// <summary>
        /// First half of a two-line formula; SUB2_FORMULA_2 continues it with a line that starts
        /// with a minus sign.
        /// </summary>
        private const string SUB2_FORMULA_1
            = "deltaI = [ ( I sample&&cell / T sample&&cell ) - ( I cell / T cell ) ]";

        private const string SUB2_FORMULA_2
            = "- Phi [ ( I background&&cell / T background&&cell ) - ( I cell / T cell ) ]";

        private const string SUB2_ANNOTATION
            = "* T = Transmittance";
       
        private const string SUB3_FORMULA1
            = "I(export) = [ I(Samp) * Multi / T(Samp) ] - [ I(Back) * Multi / T(Back) ]";

        private const string SUB3_FORMULA2
            = "* T = Transmittance";


        private const int PANEL_OPENCLOSE_ANIMATION_SEC = 150;              //設定パネル開閉アニメーション幅
        private const int PANEL_OPENCLOSE_ANIMATION_NUM = 10;               //設定パネル開閉アニメーション回数

        /// <summary>
        /// Initial Maximum of both scroll bars. ResetMainScrollHorizontal and
        /// ResetMainScrollVartical replace it with bounds taken from the data.
        /// </summary>
        private const int PLOT_MAX = 100;                                   //plotスケール用スクロールバーの最大値

        /// <summary>
        /// Placeholder written into all four scale labels when SetMainScaleParam gets a scene of 0
        /// or less.
        /// </summary>
        private const string DEF_STR = "---";
        private const int DEF_FONT_SIZE = 9;
        /// <summary>
        /// Init also uses this as a pixel margin: grpAveCal.Width = 606 - 12 = 594.
        /// </summary>
        private const int ACT_FONT_SIZE = 12;
        private const double DBL_MIN = 0.000000000000001;
        private const double PLOT_SCALE_MIN = 1;                // スケール倍率の最小値
        private const double PLOT_SCALE_MAX = double.MaxValue;  // 最大値


        Point LAST_MOUSE_POS = new Point(0, 0); // ドラッグで移動するときの最後のマウス位置
        Point START_MS_CAP_POS = new Point(); // マウスインターセプトスタート位置


        private const int PLOT_EX_VIEW = 20;
        private Point m_pMoveDetails = new Point();
        private bool m_bMoveDetails = false;
    // 移動のためのマウスカーソル位置の保存
        #endregion


        #region コントロール

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnListClear;
        private System.Windows.Forms.Panel pnlAction;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label lblPercent;
        private System.Windows.Forms.Label lblPltScale;
        private System.Windows.Forms.Panel pnlInformation;
        private System.Windows.Forms.Button btnInfoClose;
        private System.Windows.Forms.TextBox txtInfomation;
        private System.Windows.Forms.Button btnListRedraw;
        private System.Windows.Forms.Button btnChecked;
        private System.Windows.Forms.Button btnUnchecked;
        private System.Windows.Forms.TabControl tabPlot;
        private System.Windows.Forms.TabPage tabMain;
        private System.Windows.Forms.Label lblLog;
        private System.Windows.Forms.Label lblSet1col;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.CheckBox ckbPlotLog;
        private System.Windows.Forms.DataVisualization.Charting.Chart chtMain;
        private System.Windows.Forms.TabPage tabExcerpt;
        private System.Windows.Forms.Label lblExSet1col;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.DataVisualization.Charting.Chart chtExcerpt;
        private System.Windows.Forms.NumericUpDown ntbExcVal;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Button btnExPlot;
        private System.Windows.Forms.Label lblExcerpt;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.ToolTip ttip_chkBtn;
        private System.Windows.Forms.Panel pnlPltScale;
        private System.Windows.Forms.GroupBox grpScaleY;
        private System.Windows.Forms.GroupBox grpScaleX;
        private System.Windows.Forms.Label lblScaleMaxY;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.Label lblScaleMinY;
        private System.Windows.Forms.Label lblScaleMaxX;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label lblScaleMinX;
        private System.Windows.Forms.HScrollBar sclhPlot;
        private System.Windows.Forms.VScrollBar sclvPlot;
        private System.Windows.Forms.DataGridView dgvPlotFile;
        private System.Windows.Forms.Button btnExOutput;
        private System.Windows.Forms.Panel pnlGraphDetails;
        private System.Windows.Forms.GroupBox grpSetting;
        private System.Windows.Forms.Panel pnlHidden;
        private System.Windows.Forms.Panel pnlDatAve;
        private System.Windows.Forms.Label lblAveFiles;
        private System.Windows.Forms.Label lblFileNum;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.Panel pnlSubtract;
        private System.Windows.Forms.Label lblSmpMulti;
        private System.Windows.Forms.Label lblBackMulti;
        private System.Windows.Forms.Label lblSmpConc;
        private System.Windows.Forms.Label lblSmpFile;
        private System.Windows.Forms.Label lblPsv;
        private System.Windows.Forms.Label lblBackFile;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.PictureBox pbxColorLine;
        private System.Windows.Forms.Label lblColor;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label lblSetTilts;
        private System.Windows.Forms.Label lblSetDistance;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label lblSetWL;
        private System.Windows.Forms.Label lblSetCenter;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lblSet2col;
        private System.Windows.Forms.Label lblSetDate;
        private System.Windows.Forms.Label lblSetFile;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnDetClose;
        private System.Windows.Forms.Timer tmOpenClose;
        private System.Windows.Forms.Panel pnlDummy;
        private System.Windows.Forms.Panel pnlChartRange;
        private System.Windows.Forms.Label lblMainRangeY;
        private System.Windows.Forms.Label lblMainHeadY;
        private System.Windows.Forms.Label lblMainRangeX;
        private System.Windows.Forms.Label lblMainHeadX;
        private System.Windows.Forms.Panel pnlInfo;
        private System.Windows.Forms.GroupBox grpAveCal;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.Label lblDetectorName;
        private System.Windows.Forms.Label lblCenter;
        private System.Windows.Forms.Label lblTilts;
        private System.Windows.Forms.Label lblDetectorModel;
        private System.Windows.Forms.Label lblDistance;
        private System.Windows.Forms.Label lblWavelength;
        private System.Windows.Forms.Button btnLineDetails;
        private System.Windows.Forms.GroupBox grpSub2;
        private System.Windows.Forms.PictureBox pbxFormula;
        private System.Windows.Forms.Label lblCellMulti;
        private System.Windows.Forms.Label lblCellFile;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.Label lblPhi;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.GroupBox grpExSetting;
        private System.Windows.Forms.Label lblExId;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label lblExY;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label lblExX;
        private System.Windows.Forms.Label lblExXHead;
        private System.Windows.Forms.Label lblExName;
        private System.Windows.Forms.Label lblExFile;
        private System.Windows.Forms.Label lbl14;
        private System.Windows.Forms.Label lbl17;
        private System.Windows.Forms.Label lblFileName;
        private System.Windows.Forms.Label lblConversionFactor;
        private System.Windows.Forms.Label label36;
        private System.Windows.Forms.GroupBox grpSub1;
        private System.Windows.Forms.Label lblFormula1;
        private System.Windows.Forms.DataGridViewCheckBoxColumn clCheck;
        private System.Windows.Forms.DataGridViewTextBoxColumn clFile;
        private System.Windows.Forms.Label lblFormula2;

        #endregion


        #region 変数

        public int PlotTabSelectIndex { get { return tabPlot.SelectedIndex; } }

        public emPlotMode PlotMode { get { return m_emPlotMode; } }

        public emSubtractType SubType { get { return m_emSubType; } }

        /// <summary>
        /// Holds -1 before any animation step is recorded.
        /// </summary>
        private int m_iOpenCloseAnimationNow = -1;  //アニメーション表示コントロール特定用
        private bool m_bGraphDetailsOpen = false;   //設定パネル、開閉フラグ
        private PointF PLOT_MAIN_AREA = new PointF();
        private PointF PLOT_EXCERPT_AREA = new PointF();
        private clsColorFunc CLS_COLORTABLE = new clsColorFunc();
        private clsSetup CLS_SETUP = null;
        private emPlotMode m_emPlotMode = emPlotMode.None;
        private emSubtractType m_emSubType = emSubtractType.None;
        private bool m_bAreaZoomAve = false;
        private bool m_bAreaZoomSub = false;

        //--- for Data out
        private fmMain FORM_MAIN = null;


        //--- for Scale
        private bool PLOT_PNL_SCALE = false;
        Color BTN_ACTIVE = Color.Tomato;
        Color BTN_PASSIVE = Color.Transparent;



        //--- 初期設定
        private bool m_bInsert = false;  // generateClearButton()


        //--- 動作条件
        private bool m_bDebug = false;
        private bool m_bAutorun = false;


        //--- Log適用の方向
        private bool LOG_MODE_X = true;

        //--- マウスインターセプト
        private bool FLG_MOUSE_CAP = false;
        /// <summary>
        /// First corner of a mouse capture, in the chart's log-10 axis units. SetMainScaleParam
        /// raises it to a power of ten before display.
        /// </summary>
        private PointF MS_CAP_1 = new PointF();
        /// <summary>
        /// Second corner of the capture. SetMainScaleParam uses it only for scene 2, paired with
        /// MS_CAP_1.
        /// </summary>
        private PointF MS_CAP_2 = new PointF();

        //--- グラフ設定　Scroll 取得用
        private PointF MAIN_PLT_AREA_PX_ST = new PointF(); // エリア始点
        private PointF MAIN_PLT_AREA_PX_LT = new PointF(); // エリア終点
        private PointF EXCERPT_PLT_AREA_PX_ST = new PointF();
        private PointF EXCERPT_PLT_AREA_PX_LT = new PointF();

        private stChartAreaInfo m_stMainScrolAreaAve = new stChartAreaInfo();
        private stChartAreaInfo m_stMainScrolAreaSub = new stChartAreaInfo();

        /// <summary>
        /// Whole-data X range. Both ends start as NaN, and ResetMainScrollHorizontal reads them to
        /// size the horizontal bar.
        /// </summary>
        private clsDblRange MAIN_ALL_VAL_X = new clsDblRange(double.NaN, double.NaN);
        private clsDblRange MAIN_ALL_VAL_Y = new clsDblRange(double.NaN, double.NaN);
        private double EXCERPT_SCL_AREA_VL_ST = 0.0;
        private double EXCERPT_SCL_AREA_VL_LT = 0.0;

        /// <summary>
        /// Rounded bounds last given to the scroll bars. Example: a log X range of 1.234 to 3.456
        /// becomes 123 and 346, because 345.6 rounds away from zero.
        /// </summary>
        private double MAIN_SCRL_MIN_X = 0;
        private double MAIN_SCRL_MAX_X = 0;
        private double MAIN_SCRL_MIN_Y = 0;
        private double MAIN_SCRL_MAX_Y = 0;

        private double m_dMainScrolWidth = 0;
        private double m_dMainScrolHeight = 0;

        /// <summary>
        /// InitMain resets these to -999, outside the 0 to PLOT_MAX range it has just set, so the
        /// value cannot equal any position on that range.
        /// </summary>
        private int m_iMainScrolBeforeHoriValue = -999;
        private int m_iMainScrolBeforeVertValue = -999;

        private double m_dMainIntervalAveX = 0.0;
        private double m_dMainIntervalAveY = 0.0;
        private double m_dMainIntervalSubX = 0.0;
        private double m_dMainIntervalSubY = 0.0;

        /// <summary>
        /// Public plot holders for the average and subtract results, created empty with the
        /// control.
        /// </summary>
        public clsPlot PLOT_MAIN_AVE = new clsPlot();
        public clsPlot PLOT_MAIN_SUB = new clsPlot();

        public clsPlotEx PLOT_EX_AVE = new clsPlotEx();
        public clsPlotEx PLOT_EX_SUB = new clsPlotEx();
        private double m_dPlotAveExcerpt = 0.0;
        private double m_dPlotSubExcerpt = 0.0;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="frm">親フォーム</param>
        public uclPlot(Form frm)
        {
            // Must run first, because the lines below read chart sizes set up by the designer
            // code.
            this.InitializeComponent();

            // Records both charts' sizes as InitializeComponent left them, before SetGrpMode
            // changes chtMain's height.
            this.PLOT_MAIN_AREA.X = this.chtMain.Width;
            this.PLOT_MAIN_AREA.Y = this.chtMain.Height;
            this.PLOT_EXCERPT_AREA.X = this.chtExcerpt.Width;
            this.PLOT_EXCERPT_AREA.Y = this.chtExcerpt.Height;

            // Throws InvalidCastException if frm is not an fmMain. A null frm passes the cast, but
            // Init then fails where it reads FORM_MAIN's colours.
            FORM_MAIN = (fmMain)frm;

            // Hooks the handler that releases the picture images and the grid when the control is
            // disposed.
            this.Disposed += this.uclPlot_Disposed;
        }

        /// <summary>
        /// Releases the picture box images and the grid on the thread that disposes the control.
        /// </summary>
        private void uclPlot_Disposed(object sender, EventArgs e)
        {
            // Disposes the bitmap before clearing the property so its GDI resources are freed, and
            // so the box never paints a disposed image.
            if (this.pbxColorLine.Image != null)
            {
                this.pbxColorLine.Image.Dispose();
                this.pbxColorLine.Image = null;
            }
            // This image comes from a generated resource property, which hands out a new Bitmap on
            // each read, so disposing it does not affect later reads.
            if (pbxFormula.Image != null)
            {
                pbxFormula.Image.Dispose();
                pbxFormula.Image = null;
            }
            // Leaves the field null once the grid is released, so the null check skips a second
            // dispose.
            if (this.dgvPlotFile != null) {
                 this.dgvPlotFile.Dispose();
                 this.dgvPlotFile = null;
            }
        }

        #endregion

        #region デストラクタ

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~uclPlot()
        {
            // The finalizer runs on the finalizer thread, so it touches no controls; the picture
            // box images and the grid are released when the control is disposed.
            this.CLS_COLORTABLE = null;
            this.CLS_SETUP = null;
            FORM_MAIN = null;
        }
        #endregion

        #region Init

        /// <summary>
        /// マイコントロールの初期化
        /// </summary>
        public void Init(clsSetup cSetUp, bool debug = false)
        {
            // Stored only; nothing in this part of the class reads the debug flag.
            m_bDebug = debug;

            // Stored without a null check.
            CLS_SETUP = cSetUp;    

            //--- Control generate
            this.Width = MINE_WIDTH; // 635
            this.Height = MINE_HEIGHT; // 660
            // First use of FORM_MAIN, so the constructor must have received an fmMain.
            pnlInfo.BackColor = FORM_MAIN.COLOR_INFO_BACK;

            //--- String Color
            this.InitStringColor();


            //--- Make colorTable
            clsColorInfo cib_color = new clsColorInfo(255, 0, 0, 255);
            // Fills CLS_COLORTABLE in monochrome mode from the colour built above. The other
            // arguments are passed as given.
            this.CLS_COLORTABLE.createColorTable(24, 0, cib_color, null, null, null,
                emColorTableMode.MONOCHROME);
            

            //--- 全体の幅
            tabPlot.Width = PANEL_GRAPHDETAILS_WIDTH;

            //--- Group in PlotTab ----

            //--- 設定表示グループ<設定>
            grpSetting.Width = 525;
            // grpExSetting copies this size and grpSetting's position, so the two groups overlap
            // exactly and only their visibility decides which one shows.
            grpSetting.Height = 120;
            grpExSetting.Width = grpSetting.Width;
            grpExSetting.Height = grpSetting.Height;
            grpExSetting.Left = grpSetting.Left;
            grpExSetting.Top = grpSetting.Top;
            grpSetting.Visible = false;
            grpExSetting.Visible = false;

            pnlInfo.Width = tabPlot.Width;

            //--- 計算表示グループ<演算>
            grpAveCal.Left = GRPINFO_LEFT;
            grpAveCal.Top = GRPINFO_TOP;
            // Leaves a 12-pixel margin inside pnlInfo: 606 - 12 = 594.
            grpAveCal.Width = pnlInfo.Width - ACT_FONT_SIZE;
            grpAveCal.Visible = false;

            //--- 減算表示グループ<減算>
            grpSub1.Left = grpAveCal.Left;
            grpSub1.Top = grpAveCal.Top;
            grpSub1.Width = grpAveCal.Width;

            grpSub2.Left = grpAveCal.Left;
            grpSub2.Top = grpAveCal.Top;
            grpSub2.Width = grpAveCal.Width;

            grpSub1.Visible = false;
            grpSub2.Visible = false;

            //--- Plot hair 目盛り作成用
            pnlPltScale.BackColor = this.BackColor;


            //--- Plot panel
            pnlAction.Left = tabPlot.Left + chtMain.Left + (chtMain.Width - pnlAction.Width) / 2;
            pnlAction.Top = tabPlot.Top + chtMain.Top + (chtMain.Height - pnlAction.Height) / 2;
            pnlAction.Visible = false;

            //--- Information Panel
            pnlInformation.Left = ((this.Width - pnlInformation.Width) / 2);
            pnlInformation.Top = ((this.Width - pnlInformation.Height) / 2);
            txtInfomation.Text = "";
            pnlInformation.Visible = false;
            pnlInformation.Enabled = false;

            //--- for Scale
            pnlPltScale.Left = 8;
            // 96 + 299 puts the scale panel at y = 395.
            pnlPltScale.Top = CHTMAIN_TOP + 299;
            //--- for Scale

            pnlSubtract.Left = 2;
            // pnlSubtract, pnlDatAve and pnlHidden share the origin (2, 12). pnlHidden takes
            // pnlSubtract's width and 15 more pixels of height, and starts visible while the other
            // two start hidden.
            pnlSubtract.Top = 12;
            pnlSubtract.Visible = false;

            pnlDatAve.Left = 2;
            pnlDatAve.Top = 12;
            pnlDatAve.Visible = false;

            pnlHidden.Left = 2;
            pnlHidden.Top = 12;
            pnlHidden.Width = pnlSubtract.Width;
            pnlHidden.Height = pnlSubtract.Height + 15;
            pnlHidden.Visible = true;

            pnlPltScale.Visible = false;
            pnlPltScale.Enabled = false;

            dgvPlotFile.Left = 13;
            // 96 + 407 puts the grid at y = 503. Headers are hidden, so only the rows show.
            dgvPlotFile.Top = CHTMAIN_TOP + 407;
            dgvPlotFile.Width = 540;
            dgvPlotFile.Height = 121;
            dgvPlotFile.RowHeadersVisible = false;
            dgvPlotFile.ColumnHeadersVisible = false;
            // Indexing Columns[0] relies on the grid already holding its designer columns.
            this.dgvPlotFile.Columns[0].Resizable = DataGridViewTriState.False;

            // Delays are in milliseconds: 1 s before a tip appears or reappears, and 10 s before
            // it closes. ShowAlways shows tips even when the form is inactive.
            ttip_chkBtn.InitialDelay = 1000;
            ttip_chkBtn.ReshowDelay = 1000;
            ttip_chkBtn.AutoPopDelay = 10000;
            ttip_chkBtn.ShowAlways = true;
            this.ttip_chkBtn.SetToolTip(this.btnChecked, "All checked");
            this.ttip_chkBtn.SetToolTip(this.btnUnchecked, "All unchecked");
            this.ttip_chkBtn.SetToolTip(this.btnDetClose, "Close details");

            // InitMain sizes labels from grpSetting.Width, so the 525-pixel width set above must
            // already be in place.
            this.InitEvent();
            this.SetCtrl_ZOrder();
            this.SetTabIndex();
            this.InitMain();
            this.InitExcerpt();

            // Places lblPltScale to the left of lblPercent, 3 pixels apart, using its current
            // width.
            lblPltScale.Left = lblPercent.Left - (lblPltScale.Width + 3); ;
            this.dgvPlotFile_Clear();

            // Scene 0 skips the value conversion and writes "---" into all four scale labels.
            SetMainScaleParam(0);   //--- for Scale,  With nothing.
            SetBtnScaleEnabled();
        }

        /// <summary>
        /// フォントカラー設定
        /// </summary>
        private void InitStringColor()
        {
            // Every setting value label on both tabs shares one colour from the parent form, so
            // FORM_MAIN must already be set.
            lblSet1col.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;

            lblScaleMaxX.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
            lblScaleMinX.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
            lblScaleMaxY.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
            lblScaleMinY.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;

            lblDetectorName.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
            lblDetectorModel.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
            lblCenter.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
            lblTilts.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
            lblDistance.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
            lblWavelength.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;

            lblSetFile.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
            lblSetCenter.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
            lblSetTilts.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
            lblSetWL.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
            lblSetDistance.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
            lblSet2col.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
            lblSetDate.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;

            lblColor.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;

            lblCellFile.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
            lblCellMulti.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
            lblPhi.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
            lblPsv.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
            lblConversionFactor.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;

            lblBackFile.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
            lblBackMulti.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
            lblSmpFile.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
            lblSmpMulti.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
            lblSmpConc.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;

            lblFileNum.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;

            lblExId.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
            lblExName.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
            lblExFile.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
            lblExX.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
            lblExY.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
            lblExSet1col.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
            lblExcerpt.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
        }

        /// <summary>
        /// Plot設定
        /// </summary>
        private void InitMain()
        {

            // The main chart is set up before its scroll bars, which are sized from chtMain below.
            this.InitPlot();



            //--- for Log data
            lblLog.Visible = this.LOG_MODE_X;
            ckbPlotLog.Checked = this.LOG_MODE_X;
            ckbPlotLog.Enabled = false;
            ckbPlotLog.Visible = false;


            // The horizontal bar takes 91% of the chart width and the vertical bar 97% of its
            // height. For a 500-pixel-wide chart: width 455, bias 50, left = chtMain.Left + 36.
            double dWidth = Math.Round((double)chtMain.Width * 0.91, 0, MidpointRounding.AwayFromZero);
            double dHeight = Math.Round((double)chtMain.Height * 0.97, 0, MidpointRounding.AwayFromZero);
            double dHorizontalBias = Math.Round((double)chtMain.Width * 0.1, 0, MidpointRounding.AwayFromZero);
            sclhPlot.Width = (int)dWidth;
            sclhPlot.Left = (chtMain.Left + (int)dHorizontalBias) - 14;
            sclvPlot.Height = (int)dHeight;



            // Sets both bars to 0 to PLOT_MAX with a step of 2, and hides and disables them.
            this.InitMainScroll();
            this.SetMainRangeXY(true);

            // Resets the previous-position memory after the bars are reset.
            m_iMainScrolBeforeHoriValue = -999;
            m_iMainScrolBeforeVertValue = -999;


            //--- 設定1行目
            lblSetFile.Width = (grpSetting.Width - (lblSetFile.Left + 10));
            lblSet2col.Width = (grpSetting.Width - (lblSet2col.Left + 10));
            lblSet2col.Height = 36;
            lblCellFile.Width = (grpSetting.Width - (lblCellFile.Left + 10));
            lblBackFile.Width = (grpSetting.Width - (lblBackFile.Left + 10));
            lblSmpFile.Width = (grpSetting.Width - (lblSmpFile.Left + 10));

            // for grpGraphDetails
            btnDetClose.Left = (grpSetting.Left + (grpSetting.Width) + 3);
            btnDetClose.Top = GRPINFO_TOP;
            pnlGraphDetails.Width = btnDetClose.Width + btnDetClose.Left + 4;
            pnlGraphDetails.Height = (grpSetting.Top + (grpSetting.Height) + 5);


            this.pnlChartRange.Visible = true;
            // Aligns the details panel's right edge with tabPlot and its top with pnlInfo. It
            // starts hidden, and pnlDummy shares its top.
            this.pnlGraphDetails.Left = this.tabPlot.Left + this.tabPlot.Width - this.pnlGraphDetails.Width;
            this.pnlGraphDetails.Top = this.pnlInfo.Top;
            this.pnlGraphDetails.Visible = false;
            this.pnlDummy.Top = this.pnlGraphDetails.Top;

            this.InitGraphDetails();
            

        }
        /// <summary>
        /// スクロールバーの設定
        /// </summary>
        private void InitMainScroll()
        {
            // Horizontal and vertical setup are the same apart from which bar they touch.
            this.InitMainScrollHorizontal();
            this.InitMainScrollVertical();
        }


        /// <summary>
        /// 横方向スクロールバーの設定
        /// </summary>
        private void InitMainScrollHorizontal()
        {
            // Value is set after Minimum and Maximum so it falls inside the new range.
            sclhPlot.Minimum = 0;
            sclhPlot.Maximum = PLOT_MAX;
            sclhPlot.SmallChange = 2;
            sclhPlot.Value = sclhPlot.Minimum;

            sclhPlot.Visible = false;
            sclhPlot.Enabled = false;
        }


        /// <summary>
        /// 縦方向スクロールバーの設定
        /// </summary>
        private void InitMainScrollVertical()
        {
            sclvPlot.Minimum = 0;
            sclvPlot.Maximum = PLOT_MAX;
            sclvPlot.SmallChange = 2;
            sclvPlot.Value = sclvPlot.Minimum;

            sclvPlot.Visible = false;
            sclvPlot.Enabled = false;
        }




        /// <summary>
        /// 摘録の設定
        /// </summary>
        private void InitExcerpt()
        {
            // Any non-negative value with up to 7 decimals is accepted, and the box starts at 0.
            ntbExcVal.Maximum = decimal.MaxValue;
            ntbExcVal.Minimum = (decimal)0.0;
            ntbExcVal.DecimalPlaces = 7;
            ntbExcVal.Value = (decimal)0.0;

            // Clears the stored excerpt positions for both the average and the subtract plots.
            m_dPlotAveExcerpt = 0.0;
            m_dPlotSubExcerpt = 0.0;

            // Excerpt output starts disabled.
            this.btnExOutput_SetEnabled(false);
            InitPlotEx();
        }

        /// <summary>
        /// Plot scale＋マウスインターセプト（スタート・エンド）
        /// </summary>
        /// <param name="iScene">
        /// param iScene 0: With nothing
        /// param iScene 1: Now area
        /// param iScene 2: Zoomed or Range
        /// </param>
        private void SetMainScaleParam(int iScene)
        {

            string sMainMinX = "";

            // Defaults used when iScene is 0 or less. A scene above 2 leaves all four values at 0,
            // and the power step below turns each into 1.
            string sMainMinXRng = DEF_STR;
            string sMainMaxXRng = DEF_STR;
            string sMainMinYRng = DEF_STR;
            string sMainMaxYRng = DEF_STR;

            if (iScene > 0)
            {
                double dMainMinX = 0.0;
                double dMainMaxX = 0.0;
                double dMainMinY = 0.0;
                double dMainMaxY = 0.0;
                if (iScene == 1)
                {
                    // Scene 1 is a single point, so each axis's minimum and maximum are that
                    // point.
                    dMainMinX = (double)MS_CAP_1.X;
                    dMainMaxX = (double)MS_CAP_1.X;
                    dMainMinY = (double)MS_CAP_1.Y;
                    dMainMaxY = (double)MS_CAP_1.Y;
                }
                else if (iScene == 2)
                {
                    // Scene 2 sorts the two corners so the minimum is never above the maximum.
                    // Example: X values of 2.5 and 1.0 give min 1.0 and max 2.5, whichever way the
                    // drag went.
                    dMainMinX = (double)MS_CAP_1.X;
                    dMainMaxX = (double)MS_CAP_2.X;
                    dMainMinY = (double)MS_CAP_1.Y;
                    dMainMaxY = (double)MS_CAP_2.Y;
                    if (dMainMinX > dMainMaxX)
                    {
                        dMainMinX = (double)MS_CAP_2.X;
                        dMainMaxX = (double)MS_CAP_1.X;
                    }
                    if (dMainMinY > dMainMaxY)
                    {
                        dMainMinY = (double)MS_CAP_2.Y;
                        dMainMaxY = (double)MS_CAP_1.Y;
                    }

                }

                // Captured X is a base-10 exponent only when LOG_MODE_X is set. Example: 2.5
                // becomes about 316.23.
                if (LOG_MODE_X)
                {
                    dMainMinX = Math.Pow(10, dMainMinX); // convert from log to exponent D
                    dMainMaxX = Math.Pow(10, dMainMaxX); // convert from log to exponent D
                }

                // Y is always treated as log-10, with no mode check, matching
                // ResetMainScrollVartical's unconditional ×100.
                dMainMinY = Math.Pow(10, dMainMinY); // convert from log to exponent D
                dMainMaxY = Math.Pow(10, dMainMaxY); // convert from log to exponent D


                // The first argument marks the X axis (true) or the Y axis (false) for formatting.
                sMainMinXRng = GetStrMainPlotValue(true, dMainMinX);
                sMainMaxXRng = GetStrMainPlotValue(true, dMainMaxX);
                sMainMinYRng = GetStrMainPlotValue(false, dMainMinY);
                sMainMaxYRng = GetStrMainPlotValue(false, dMainMaxY);

            }

            lblScaleMinX.Text = sMainMinXRng;
            lblScaleMaxX.Text = sMainMaxXRng;
            lblScaleMinY.Text = sMainMinYRng;
            lblScaleMaxY.Text = sMainMaxYRng;

        }



        /// <summary>
        /// スクロールバーのリセット
        /// </summary>
        private void ResetMainScroll()
        {
            // Recomputes both bars' bounds from the whole-data ranges, then moves each bar to its
            // new minimum and hides and disables it.
            ResetMainScrollHorizontal();
            ResetMainScrollVartical();

            sclhPlot.Value = sclhPlot.Minimum;

            sclhPlot.Visible = false;
            sclhPlot.Enabled = false;

            sclvPlot.Value = sclvPlot.Minimum;

            sclvPlot.Visible = false;
            sclvPlot.Enabled = false;
        }


        /// <summary>
        /// 横方向スクロールバーのリセット
        /// </summary>
        private void ResetMainScrollHorizontal()
        {

            string sFocus = "ResetMainScrollHorizontal: ";
            double dValue = 0.0;

            // In log mode the ends are multiplied by 100 so two decimals of the exponent survive
            // as integer steps. Example: 0.5 to 3.214 gives 50 to 321. Otherwise the raw values
            // are rounded, so 12.5 becomes 13.
            double dMainMin = MAIN_ALL_VAL_X.Min;
            double dMainMax = MAIN_ALL_VAL_X.Max;

            if (LOG_MODE_X)
            {
                dMainMin = dMainMin * 100;
                dMainMax = dMainMax * 100;
            }

            dValue = Math.Round(dMainMin, 0, MidpointRounding.AwayFromZero);
            MAIN_SCRL_MIN_X = dValue;

            dValue = Math.Round(dMainMax, 0, MidpointRounding.AwayFromZero);
            MAIN_SCRL_MAX_X = dValue;

            // The rounded doubles are cast to int for the scroll bar's integer bounds.
            sclhPlot.Minimum = (int)(MAIN_SCRL_MIN_X);
            sclhPlot.Maximum = (int)(MAIN_SCRL_MAX_X);

        }
        /// <summary>
        /// 縦方向スクロールバーのリセット
        /// </summary>
        private void ResetMainScrollVartical()
        {

            string sFocus = "ResetMainScrollVartical: ";
            double dValue = 0.0;

            // Y is always scaled by 100. Example: -1.255 becomes -125.5, which rounds away from
            // zero to -126.
            double dMainMin = MAIN_ALL_VAL_Y.Min * 100;
            double dMainMax = MAIN_ALL_VAL_Y.Max * 100;

            dValue = Math.Round(dMainMin, 0, MidpointRounding.AwayFromZero);
            MAIN_SCRL_MIN_Y = dValue;

            dValue = Math.Round(dMainMax, 0, MidpointRounding.AwayFromZero);
            MAIN_SCRL_MAX_Y = dValue;

            sclvPlot.Minimum = (int)(MAIN_SCRL_MIN_Y);
            sclvPlot.Maximum = (int)(MAIN_SCRL_MAX_Y);
        }

        /// <summary>
        /// Both outputs are reset first, so every path writes both. Image average gives
        /// Average/None, Dat average gives Subtract/DatAverage, subtract gives Subtract/None, and
        /// any other type gives None/None.
        /// </summary>
        private void GetPlotMode(emPlotType emType, ref emPlotMode retMode, ref emSubtractType retSubType)
        {
            retMode = emPlotMode.None;
            retSubType = emSubtractType.None;

            switch (emType)
            {
                case emPlotType.ImgAverage:
                    retMode = emPlotMode.Average;
                    break;
                case emPlotType.DatAverage:
                    retMode = emPlotMode.Subtract;
                    retSubType = emSubtractType.DatAverage;
                    break;
                case emPlotType.Subtract:
                    retMode = emPlotMode.Subtract;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 計算结果のグループ表示
        /// </summary>
        /// <param name="emMode"></param>
        private void SetGrpMode(emPlotMode emMode, emSubtractType emSubType)
        {
            // The compact layout applies in every mode: range panel at 3, chart at 33 with height
            // 330.
            this.pnlChartRange.Top = PNLCHTRANGE_NON_TOP;
            this.chtMain.Top = CHTMAIN_NON_TOP;
            this.chtMain.Height = CHTMAIN_HEIGHT;

            bool bShowAve = false;
            bool bShowSub1 = false;
            bool bShowSub2 = false;
            string sSub1Title = "";
            
            // All three groups are hidden first, so leftovers from an earlier mode never stay
            // visible.
            this.grpAveCal.Visible = false;
            this.grpSub1.Visible = false;
            this.grpSub2.Visible = false;
            switch (emMode)
            {
                case emPlotMode.Average:
                    bShowAve = true; 
                break;
            case emPlotMode.Subtract:

                // Subtract_1 and DatAverage share grpSub1, titled with the subtype's enum name,
                // and SetSub1Formula fills its formula for that subtype.
                if (emSubType.Equals(emSubtractType.Subtract_1) || emSubType.Equals(emSubtractType.DatAverage))
                {
                    bShowSub1 = true;
                    sSub1Title = emSubType.ToString();
                    SetSub1Formula(emSubType);
                }
                else if (emSubType.Equals(emSubtractType.Subtract_2) || emSubType.Equals(emSubtractType.Subtract_3))
                {
                    bShowSub2 = true;
                    clsGuiUtil.BeginUpdate(this.pbxFormula);
                    if (this.pbxFormula.Image != null)
                    {
                        this.pbxFormula.Image.Dispose();
                        this.pbxFormula.Image = null;
                    }
                    if (emSubType.Equals(emSubtractType.Subtract_2))
                    {
                        this.pbxFormula.Image = Properties.Resources.formula_w_sub2;
                    }
                    else if (emSubType.Equals(emSubtractType.Subtract_3))
                    {
                        this.pbxFormula.Image = Properties.Resources.formula_w_sub3;
                    }

                    clsGuiUtil.EndUpdate(this.pbxFormula);
                }
                
                break;
            default:
                break;
            }

            // Subtract mode with subtype None leaves all three flags false, so no calculation
            // group is shown.
            this.grpAveCal.Visible = bShowAve;
            
            // grpSub1's title is empty unless one of its subtypes was chosen.
            this.grpSub1.Text = sSub1Title;
            this.grpSub1.Visible = bShowSub1;

            // grpSub2's title is rewritten from the subtype on every call, even while hidden.
            this.grpSub2.Text = emSubType.ToString();
            this.grpSub2.Visible = bShowSub2;

            // The vertical bar follows the chart's new top and height, 33 and 330.
            this.sclvPlot.Top = this.chtMain.Top;
            this.sclvPlot.Height = this.chtMain.Height;
     
            // Clears the grid's current cell and selection each time the mode changes.
            this.dgvPlotFile.CurrentCell = null;
            this.dgvPlotFile.ClearSelection();
        }
        #endregion

    }
}
