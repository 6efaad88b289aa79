/*
 * Collects X values, Y values and rows of Z data, then passes them on a worker thread to a Python
 * module loaded through Python.NET, which draws a surface plot. The caller fills data with
 * SetDataX, SetDataY and SetData or SetDataRange, calling ResetData or InitData first to start a
 * new set, and then calls BeginPrc_ShowPlot. DoPrc_ShowPlot initializes the engine if it is not
 * yet running, takes the GIL, sends the data and calls SurfacePlot, then clears the busy flags and
 * updates the form through Invoke. Close asks the module to close its window while a plot runs.
 * Test and NumPyArray are separate calls into local scripts and numpy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

using Python.Runtime;
using Microsoft.CSharp.RuntimeBinder;
using System.Threading;

namespace PointPickViewer
{
    public class clsPythonFunc
    {
        private const string PLOT_TITLE = "Surface 3D";


        /// <summary>
        /// Owning form; when null, every status and label update is skipped.
        /// </summary>
        private fmMain Parent = null;
        private int ParentPID;
        private Stopwatch _sw;

        /// <summary>
        /// Imported Python module, set on the worker thread and also used by Close from the calling
        /// thread.
        /// </summary>
        private dynamic _PyCtrl = null;
        List<int> Ydata;

        private bool _bLogZ = false;
        private int _iPlotMode = 0;
        private string _sPlotWindowTitle = "";

        private string _sImportPython = "";

        private string _x_title = "";
        private string _y_title = "";
        private string _z_title = "";

        private bool _bDebug = false;

        #region "Member variables of Thread 'ShowPlotThread'"
        private Thread ShowPlotThread;
        /// <summary>
        /// Set just before the worker starts and cleared when DoPrc_ShowPlot or Close finishes;
        /// while it is set, BeginPrc_ShowPlot ignores new requests.
        /// </summary>
        private bool OnPrc_ShowPlot = false;
        #endregion

        /// <summary>
        /// Filled only when this instance is the one that first initializes the engine; it stays
        /// zero otherwise.
        /// </summary>
        private IntPtr _threadState = IntPtr.Zero;
        private IntPtr _gilState = IntPtr.Zero;

        private string _sImagePath = "";


        [DllImport("user32.dll", EntryPoint = "FindWindowEx")]
        public static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string lpszClass, string lpszWindow);


        /// <summary>
        /// sImportPy names the module imported from the py folder; an empty name leaves
        /// _sImportPython empty.
        /// </summary>
        public clsPythonFunc(fmMain frm, int iParentPid, string sImportPy, string sPlotWindowTitle, bool bDebug)
        {
           
            if (frm != null)
            {
                this.Parent = frm;
            }

            if (sImportPy.Length > 0)
            {
                this._sImportPython = sImportPy;
                                
            }
           

            this._sPlotWindowTitle = sPlotWindowTitle;

            this.ParentPID = iParentPid;

            _bDebug = bDebug;

        }

        ~clsPythonFunc()
        {
            // Nothing is handed back to Python here: DoPrc_ShowPlot restores its own thread state,
            // EndAllowThreads with no saved state is a fatal error once the engine runs, and
            // PythonEngine.Shutdown() waits for pending finalizers, which never returns on the
            // finalizer thread (Mono); the process exit ends Python.
        }



        public List<float> Xdata { get; private set; }

        public void SetDataX(double[] arrX)
        {
            // Cleared first, so a null array leaves Xdata null, and that null is later passed to
            // Set_xdata.
            this.Xdata = null;

            if (arrX != null)
            {
                this.Xdata = new List<float>();

                for (var c = 0; c < arrX.Length; c++)
                {
                    this.Xdata.Add((float)arrX[c]);
                }
            }

        }
        public void SetDataX(float[] arrX)
        {
            this.Xdata = null;
            if (arrX != null)
            {
                this.Xdata = new List<float>(arrX);


            }

        }

        public void SetDataX(List<float> arrX)
        {
            // Copies the list, so later changes by the caller do not reach the plot.
            this.Xdata = new List<float>(arrX);
        }
        public void SetDataY(int[] arrY)
        {
            // A null array leaves Ydata null, as with SetDataX.
            this.Ydata = null;
            if (arrY != null)
            {
                this.Ydata = new List<int>();

                for (var c = 0; c < arrY.Length; c++)
                {
                    this.Ydata.Add(((int)arrY[c]));
                }
            }
        }

        public void SetDataY(List<int> arrY)
        {
            this.Ydata = new List<int>(arrY);
        }

        public List<float[]> Data { get; private set; }
        /// <summary>
        /// MaxData and MinData start at opposite extremes so the first row sets both; rows {1, 5}
        /// and {-2, 3} give MinData -2 and MaxData 5.
        /// </summary>
        public float MaxData { get; private set; } = float.MinValue;
        public float MinData { get; private set; } = float.MaxValue;
        public string ErrMsg { get; private set; } = "";
        public string ErrTrace { get; private set; } = "";
        public bool DisplayWindow { get; private set; } = false;

        public emResultState ResultState { get; private set; } = emResultState.None;

        public void InitData()
        {
            this.Data = null;
        }
        public void SetData(double[] arrData)
        {

            // Unlike the float overload, creating Data here does not reset MinData and MaxData, so
            // extremes carry over from earlier sets unless ResetData runs first.
            if (this.Data == null) this.Data = new List<float[]>();

            if (arrData != null)
            {
                var listData = new List<float>();
                // Converts each value to float; an empty array runs no iterations and adds an
                // empty row without touching the extremes.
                for (var c = 0; c < arrData.Length; c++)
                {

                    double max = arrData.Max();
                    double min = arrData.Min();



                    if (max > this.MaxData) this.MaxData = (float)max;
                    if (min < this.MinData) this.MinData = (float)min;

                    listData.Add((float)arrData[c]);
                }
                this.Data.Add(listData.ToArray());
            }

        }

        public void ResetData()
        {
            this.Data = new List<float[]>();
            this.MinData = float.MaxValue;
            this.MaxData = float.MinValue;
        }

        public void SetData(float[] arrData)
        {

            // Extremes are reset only when Data is created here, so earlier values do not widen a
            // fresh set.
            if (this.Data == null)
            {
                this.Data = new List<float[]>();
                this.MinData = float.MaxValue;
                this.MaxData = float.MinValue;
            }

            if (arrData != null)
            {
                // Max and Min throw on an empty array, so each row passed here must hold at least
                // one value.
                float max = arrData.Max();
                float min = arrData.Min();

                if (max > this.MaxData) this.MaxData = max;
                if (min < this.MinData) this.MinData = min;

                // Stores the caller's array itself, so later changes to it show up in the plot.
                this.Data.Add(arrData);
            }

        }

        /// <summary>
        /// arrData[arrData.Count][N]
        /// </summary>
        /// <param name="arrData"></param>
        public void SetDataRange(List<double[]> arrData)
        {
            // Each row goes through SetData(double[]), which updates the extremes row by row.
            if (this.Data == null) this.Data = new List<float[]>();
            for (var c = 0; c < arrData.Count; c++)
            {

                this.SetData(arrData[c]);
            }

        }

        public void SetDataRange(List<float[]> arrData)
        {
            // Rows go through SetData(float[]) and are kept by reference.
            if (this.Data == null) this.Data = new List<float[]>();
            for (var c = 0; c < arrData.Count; c++)
            {

                this.SetData(arrData[c]);
            }

        }


        /// <summary>
        /// Stores the titles and options for the worker and returns without waiting; iPlotMode and
        /// sImagePath go unchanged to SurfacePlot.
        /// </summary>
        public void BeginPrc_ShowPlot(string sX_Title, string sY_Title, string sZ_Title, bool bLog, int iPlotMode, string sImagePath )
        {
            if(this.OnPrc_ShowPlot )
            {
                return;
            }


            if (this.ShowPlotThread == null)
            {
                var s = "--> ShowPlotThread";
                if (_bDebug && this.Parent != null)
                {
                    this.Parent.Invoke(new clsPythonFunc.DelegateSetStatus(this.Parent.tsDebug_SetText), new object[] { s });
                }

                this._x_title = sX_Title;
                this._y_title = sY_Title;
                this._z_title = sZ_Title;
                this._bLogZ = bLog;
                this._iPlotMode = iPlotMode;
                this._sImagePath = sImagePath;
                this.ShowPlotThread = new Thread(new ThreadStart(this.DoPrc_ShowPlot));
                // The flag is set before Start, so a second call made while the thread is starting
                // is refused.
                this.OnPrc_ShowPlot = true;
                this.ShowPlotThread.Start();
            }
        }

        /// <summary>
        /// Runs on the worker thread; the reset at the end runs only after SurfacePlot returns, so
        /// the busy flag stays set for the whole Python call.
        /// </summary>
        public void DoPrc_ShowPlot()
        {

            this.ResultState = emResultState.Processing;

            
            var s = "-->DoPrc_ShowPlot()";
            if (_bDebug && this.Parent != null)
            {
                this.Parent.Invoke(new clsPythonFunc.DelegateSetStatus(this.Parent.tsDebug_SetText), new object[] { s });
            }



            // The engine is initialized only once per process. Later plots reuse it.
            // Initialize leaves the GIL with this thread: it is released at once, and each plot
            // takes it through Py.GIL() below, so no thread ends holding it.
            if (!PythonEngine.IsInitialized)
            {
                PythonEngine.Initialize();
                this._threadState = PythonEngine.BeginAllowThreads();
            }

            // Scripts are found in a py folder under the startup directory, which is appended to
            // sys.path again on every plot.
            var curDir = Path.Combine(System.Windows.Forms.Application.StartupPath, "py");

            //call python code
            using (Py.GIL())
            {

                try
                {
                    dynamic sys = Py.Import("sys");
                    sys.path.append(curDir);

                    // Python caches imported modules, so later plots in the same process get the
                    // same module and any state it keeps.
                    this._PyCtrl = Py.Import(this._sImportPython);


                    this._PyCtrl.Set_xdata(this.Xdata);

                    this._PyCtrl.Set_ydata(this.Ydata);

                    // ResetCount is called before the rows are sent, and Set_zdata is then called
                    // once per row in Data order.
                    this._PyCtrl.ResetCount();


                    //check 
                    for (var c = 0; c < this.Data.Count; c++)
                    {
                        // Each row is copied into a List<float> before the call.
                        List<float> data = new List<float>(this.Data[c]);

                        int iCount = this._PyCtrl.Set_zdata(data);



                    }

                    // The overall Z minimum and maximum across all rows are passed as the first
                    // two SurfacePlot arguments.
                    double xmin = this.MinData;
                    double xmax =  this.MaxData;



                    // The form's plot label is shown before SurfacePlot is called.
                    this.DisplayWindow = true;
                    if (this.Parent != null)
                    {
                        this.Parent.Invoke(new clsPythonFunc.DelegateSetVisible(this.Parent.lblDisplayPlot_SetVisible), new object[] { this.DisplayWindow });
                    }

                    this._PyCtrl.SurfacePlot(xmin, xmax, this._iPlotMode, this._sPlotWindowTitle, "", this._sImagePath, this._x_title, this._y_title, this._z_title );

                }
                catch (Exception ex)
                {
                    // Any Python or binding error is reported through showMsg and then falls
                    // through to the reset below, so the busy flags still clear after a failure.
                    clsImgAggrPrj.clsCommonUtil.showMsg(String.Format("3D Plot error: {0}", ex.Message), 0);
                }

            }


            // Runs after the GIL is released; clearing ShowPlotThread lets BeginPrc_ShowPlot start
            // a new thread.
            this.DisplayWindow = false;
            this.OnPrc_ShowPlot = false;
            this.ShowPlotThread = null;
            this.ResultState = emResultState.None;

            s = "<--DoPrc_ShowPlot()";
            // This runs on the worker thread, so form updates go through Invoke, which blocks
            // until the UI thread runs them.
            if (this.Parent != null)
            {
                if (_bDebug)
                {
                    this.Parent.Invoke(new clsPythonFunc.DelegateSetStatus(this.Parent.tsDebug_SetText), new object[] { s });
                }

                this.Parent.Invoke(new clsPythonFunc.DelegateSetStatus(this.Parent.tsStatus_SetText), new object[] { "" });
                this.Parent.Invoke(new clsPythonFunc.DelegateSetVisible(this.Parent.lblDisplayPlot_SetVisible), new object[] { this.DisplayWindow });
            }

        }


        /// <summary>
        /// Calls the module's Close under the GIL only while a plot runs, then clears the flags
        /// without waiting for the worker, so a new BeginPrc_ShowPlot call is accepted straight
        /// away.
        /// </summary>
        public void Close()
        {


            if (this.OnPrc_ShowPlot)
            {
                if (this._PyCtrl != null)
                {
                    using (Py.GIL())
                    {
                        this._PyCtrl.Close();
                    }
                }


            }

            this.ShowPlotThread = null;

            this.OnPrc_ShowPlot = false;
            this.DisplayWindow = false;

        }

        


        public void Test()
        {
            // The path comes from CallerFilePath, so scripts are imported from the folder the
            // source file had at build time, not the install folder.
            var currentFile = GetThisFilePath();
            var currentDirectory = Path.GetDirectoryName(currentFile);
            Console.WriteLine("this directory={0}", currentDirectory);


            Console.WriteLine("Begin Plot");

            using (Py.GIL())
            {
                dynamic sys = Py.Import("sys");
                sys.path.append(currentDirectory);

                dynamic np = Py.Import("numpy");
                dynamic plt = Py.Import("matplotlib.pyplot");
                //Note:Import local py file.

                dynamic main_abort = Py.Import("matrix_data");
                dynamic matix_plot = Py.Import("matrix_plot");
                dynamic utils = Py.Import("utils");

                dynamic x = np.arange(5000);
                dynamic y = np.linspace(0.005, 0.5, 400);
                dynamic peaks = utils.get_peaks(1000, 300, 50, 3000, 400, 30);
                dynamic data = main_abort.get_data(x, y, peaks);

                plt.ion();
                dynamic fig = plt.figure(figsize: new List<int> { 10, 8 });
                dynamic ax = fig.add_subplot(111, projection: "3d");

                // Draws 100 frames, for i = 2, 52, and so on up to 4952, clearing the axes before
                // each slice.
                for (var i = 2; i < 5001; i = i + 50)
                {
                    ax.cla();
                    ax.set_ylim(0, 5000);
                    ax.set_zlim(0, 1);


                    dynamic y_slice = utils.get_slice(data, 0, i);


                    matix_plot.simple_plot_3d(ax, y_slice);

                    plt.draw();
                    plt.pause(0.01);

                }

                plt.close("all");

                utils.close_window("Figure 1");

            }
            Console.WriteLine("End Plot");


        }


        /// <summary>
        /// The compiler fills the path when the code is built.
        /// </summary>
        static string GetThisFilePath([CallerFilePath] string path = null)
        {
            return path;
        }


        //--- for numpy test 
        public void NumPyArray()
        {
            // Like Test, it imports from the source file's build-time folder.
            var currentFile = GetThisFilePath();
            var currentDirectory = Path.GetDirectoryName(currentFile);
            Console.WriteLine("this directory={0}", currentDirectory);


            Console.WriteLine("Begin Numpy");

            using (Py.GIL())
            {
                dynamic sys = Py.Import("sys");

                sys.path.append(currentDirectory);


                dynamic np = Py.Import("numpy");

                // Starts from an empty array; each pass appends {1, 2, 3}, so the printed sums are
                // 6, 12 and so on up to 60.
                var s = np.array(new List<float> { });

                for (var i = 0; i < 10; i++)
                {
                    var a = np.array(new List<float> { 1, 2, 3 });

                    s = np.append(s, a);

                    Console.WriteLine("sum(buffer)={0}", np.sum(s));
                }


            }

            Console.WriteLine("End Numpy");

        }

        public void Update()
        {

        }

        #region "Delegeate"

        /// <summary>
        /// Signatures match the form methods called through Invoke from the worker thread.
        /// </summary>
        public delegate void DelegateSetStatus(string sStatus);
        public delegate void DelegateSetVisible(bool bVisible);


        #endregion



    }
}
