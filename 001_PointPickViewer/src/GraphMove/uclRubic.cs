/*
 * Draws one cube, eight vertices at ±50 around the origin, seen from a viewpoint given in polar
 * coordinates, and shows label text for rotation, inclination and r. clsRubic holds the view
 * Polar, a clsThreeD that projects model points to pixels, and a clsBond holding the vertices;
 * each view change calls TransferScreen to recompute every vertex's screen point, and DrawBond
 * paints a filled face, the edges and a magenta line from those points. A left-button press
 * snapshots the view and the click point, and dragging with the left button held turns the view by
 * the drag distance measured from that snapshot, so SetClickPoint must come before TurnViewPoint.
 * The mouse handlers leave the cube alone while m_pRubic is null.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace GraphMove
{
    public partial class uclRubic : UserControl
    {
        /// <summary>
        ///  コンストラクタ
        /// </summary>
        public uclRubic()
        {
            // InitializeComponent has to run first, because InitControl writes to the labels it
            // creates.
            InitializeComponent();
            Init();
        }

        /// <summary>
        /// コントロール初期化
        /// </summary>
        private void Init()
        {
            InitControl();
            InitEvent();
        }

        /// <summary>
        /// コントロール部品の初期化
        /// </summary>
        private void InitControl()
        {

            // With bDef true each label shows DEF_STR ("---") and the numeric arguments are
            // ignored.
            lblInt_SetText(lblR, 0, true);
            lblAngle_SetText(lblInclination, 0, 0, true);
            lblAngle_SetText(lblRotation, 0, 0, true);
        }

        /// <summary>
        /// イベント登録
        /// </summary>
        private void InitEvent()
        {
            this.Load += new EventHandler(uclRubic_Load);                    // loadイベント
        }
        #region  定数
        /// <summary>
        /// Added to every projected point in TransferVertex, so a point that projects to (0,0) is
        /// drawn at pixel (35,35), inside the 75x75 picture box. These are static and writable, so
        /// a change moves every cube projected after it.
        /// </summary>
        public static int RUBIC_X = 35;      // ルビックキューブの初期位置(X)
        public static int RUBIC_Y = 35;      // ルビックキューブの初期位置(Y)
        private const int VERTEX_NUM = 8;   // 8個頂点
        private clsRubic m_pRubic = null;   // ルビックキューブ
        /// <summary>
        /// Set on left or right mouse-down and cleared on left or right mouse-up; mouse-move turns
        /// the view only while it is true.
        /// </summary>
        private bool nFlags = false;        // 移動フラグ
        private const string DEF_STR = "---";
        #endregion

        #region クラス定義（キューブ用）

        
        /// <summary>
        /// Used only while InitVertex builds the cube; bond holds indices, within the same points
        /// array, of the vertices this one shares an edge with.
        /// </summary>
        public class MyPoint3D
        {
            public int x;
            public int y;
            public int z;
            public int num;
            public List<int> bond = new List<int>();

            public MyPoint3D() { }
            public MyPoint3D( int _x,  int _y,  int _z)
            {
                x = _x;
                y = _y;
                z = _z;
            }
        }

        /// 頂点
        public class Vertex
        {
            /// <summary>
            /// x, y and z are model coordinates; point is the screen pixel written by
            /// TransferVertex; bond holds indices into clsBond's vertex list, and one edge is drawn
            /// to each.
            /// </summary>
            public int group;
            public int x;
            public int y;
            public int z;
            public Point point;
            public List<int> bond = new List<int>();
        }

        /// <summary>
        /// 極座標
        /// </summary>
        /// 
        public class Polar
        {
            /// <summary>
            /// rotation and inclination are radians, fed straight to Math.Sin and Math.Cos;
            /// inclination is measured up from the XY plane, as in PolarToVertex.
            /// </summary>
            public int r;
            public double rotation;
            public double inclination;
            //回転
            //傾斜
        }

        /// <summary>
        /// バウンド情報
        /// </summary>
        public class Bond
        {
            public Vertex vertex;    // 座標　マウスで動いた分の座標
            public Vertex center = new Vertex();  // キューブの中心
        }
        /// 面情報
        /// 
        public class Face
        {
            public Vertex[] vertex = new Vertex[4];    // 座標　マウスで動いた分の座標
            public Vertex  center = new Vertex();  // キューブの中心
        }
        #endregion
        /// <summary>
        /// キューブｸﾗｽ
        /// </summary>
        private class clsBond
        {
            #region 変数宣言
            /// <summary>
            /// Pixel offset added to both ends of every edge line in DrawBond; the filled face and
            /// the magenta line use the bare vertex points. MoveCubes writes it.
            /// </summary>
            public Vertex m_Center = new Vertex();            // 中心
            public clsThreeD m_pThreeD;
            public int mGourp_num;

            private List<Vertex> m_Vertex = new List<Vertex>();           // 頂点
            /// <summary>
            /// Each of these lists holds indices into m_Vertex.
            /// </summary>
            private List<int> m_ColorStdHor = new List<int>();             // 連続した頂点の赤色のﾌﾗｸﾞ
            private List<int> m_ColorStdVar = new List<int>();             // 縦1列づつの青のフラグ
            private List<int> m_ColorStdSurfase = new List<int>();             // 塗りつぶす面の頂点

            #endregion
            #region 関数
            /// <summary>
            /// キューブｸﾗｽのｺﾝｽﾄﾗｸﾀ
            /// </summary>
            /// <param name="x"></param>
            /// <param name="y"></param>
            /// <param name="z"></param>
            public clsBond(int x,  int y,  int z, ref clsThreeD pThreeD)
            {
                // The clsThreeD reference is kept so this cube projects with the same object, and
                // the same rotation limits, as its clsRubic.
                this.InitBond(x, y, z);
                m_pThreeD = pThreeD;
            }

            /// <summary>
            /// 初期化(ｷｭｰﾌﾞ)
            /// </summary>
            public void InitBond( int x,  int y,  int z)
            {
                // The resulting geometry does not depend on these arguments, because InitVertex
                // builds from its own locals, which are all zero.
                this.InitVertex(x - 1, y - 1, z - 1);
            }

            /// <summary>
            /// 初期化(頂点)
            /// </summary>
            public void InitVertex( int x,  int y,  int z)
            {
                // The edge offset starts at zero, so a new cube is drawn unshifted.
                m_Center.x = 0;
                m_Center.y = 0;
                m_Center.z = 0;

                int i = 0;
                int j = 0;
                int k = 0;

                mGourp_num = 0;

                // w, h and d are zero, so the cube is centred on the origin with an edge length of
                // 100.
                int w = i + 0;
                int h = j + 0;
                int d = k + 0;

                MyPoint3D[] points = new MyPoint3D[8];
                // Points 0-3 lie at z = +50 and points 4-7 at z = -50; in each group the order
                // runs round the square (+,+), (-,+), (-,-), (+,-).
                points[0] = new MyPoint3D(w + 50, h + 50, d + 50);
                points[1] = new MyPoint3D(w - 50, h + 50, d + 50);
                points[2] = new MyPoint3D(w - 50, h - 50, d + 50);
                points[3] = new MyPoint3D(w + 50, h - 50, d + 50);
                points[4] = new MyPoint3D(w + 50, h + 50, d - 50);
                points[5] = new MyPoint3D(w - 50, h + 50, d - 50);
                points[6] = new MyPoint3D(w - 50, h - 50, d - 50);
                points[7] = new MyPoint3D(w + 50, h - 50, d - 50);

                // These twelve links are the cube's edges, each stored on one endpoint only: the
                // ring 0-1-2-3-0, the ring 4-5-6-7-4, and the four links 0-4 to 3-7. DrawBond
                // therefore draws each edge once.
                points[0].bond.Add(1);
                points[1].bond.Add(2);
                points[2].bond.Add(3);
                points[3].bond.Add(0);

               points[4].bond.Add(5);
                points[5].bond.Add(6);
                points[6].bond.Add(7);
                points[7].bond.Add(4);

                points[0].bond.Add(4);
                points[1].bond.Add(5);
                points[2].bond.Add(6);
                points[3].bond.Add(7);

                // 正面
                m_ColorStdVar.Add(3);
                // DrawBond joins consecutive entries of this list, so {3, 7} gives one magenta
                // segment from (+50,-50,+50) to (+50,-50,-50).
                m_ColorStdVar.Add(7);

                m_ColorStdHor.Add(1);
                m_ColorStdHor.Add(2);

                // 背面
                m_ColorStdSurfase.Add(0);
                // Vertices 0-3 follow the ring order, so the aqua polygon filled from them is the
                // z = +50 face and its outline does not cross itself.
                m_ColorStdSurfase.Add(1);
                m_ColorStdSurfase.Add(2);
                m_ColorStdSurfase.Add(3);
                List<MyPoint3D> np = new List<MyPoint3D>();
                for (int l = 0; l < 8; l++)
                {
                    np.Add(points[l]);
                }

                for (int l = 0; l < np.Count; l++)
                {
                    // SetVertex appends, so a vertex's position in m_Vertex equals its index l
                    // here, and the bond indices rely on that.
                    SetVertex(0, l, np[l].bond, np[l].x, np[l].y,np[l].z);
                }
            }
            /// <summary>
            /// 頂点登録
            /// </summary>
            /// <param name="n"></param>
            /// <param name="bond"></param>
            /// <param name="x"></param>
            /// <param name="y"></param>
            /// <param name="z"></param>
            public void  SetVertex(int group, int n, List<int> bond, int x, int y, int z)
            {
                Vertex v = new Vertex();
                v.group = group;
                // The bond indices are copied into the vertex's own list, so the temporary
                // MyPoint3D lists are not shared.
                for( int i = 0; i < bond.Count; i++)
                {
                    v.bond.Add(bond[i]);
                }
                v.x = x;
                v.y = y;
                v.z = z;
                m_Vertex.Add(v);
            }

            /// <summary>
            /// 面の頂点計算
            /// </summary>
            /// <param name="ViewPolar"></param>
            public void TransferScreen(Polar ViewPolar)
            {
                int i;
                // Vertex is a class, so the projection writes point into the same object already
                // held in the list; the write-back stores that same reference.
                Vertex v = new Vertex();

                for (i = 0; i < m_Vertex.Count; i++)
                {
                    if (m_Vertex[i] != null)
                    {
                        v = m_Vertex[i];
                        m_pThreeD.TransferScreen(ViewPolar, ref v);
                        m_Vertex[i] = v;
                    }
                }
            }



            /// <summary>
            /// ｷｭｰﾌﾞの描画(面、面の頂点を描画)
            /// </summary>
            /// <param name="gra"></param>
            /// <param name="pen"></param>
            /// <param name="ViewVertex"></param>
            public void DrawBond(Graphics gra, Pen pen, Vertex ViewVertex)
            {
                int i, j;
                // A reused buffer holding the two endpoints of the line being drawn.
                Point[] point = new Point[2];

                i = 0;

                // 色のセット
                if (m_ColorStdSurfase.Count != 0)
                {
                    List<Point> vecPoint = new List<Point>();
                    for (i = 0; i < m_ColorStdSurfase.Count; i++)
                    {
                        // Screen points of the listed vertices, in list order, form the polygon to
                        // fill.
                        Point pt1 = new Point(m_Vertex[m_ColorStdSurfase[i]].point.X, m_Vertex[m_ColorStdSurfase[i]].point.Y);
                        vecPoint.Add(pt1);
                    }
                    // A new brush is made and disposed on every draw.
                    SolidBrush sb = new SolidBrush(Color.Aqua);
                    gra.FillPolygon(sb, vecPoint.ToArray());

                    sb.Dispose();
                    sb = null;
                }
                // 枠線の描画
                for (i = 0; i < m_Vertex.Count; i++)
                {
                    if (m_Vertex[i] != null)
                    {
                        for (j = 0; j < m_Vertex[i].bond.Count; j++)
                        {
                            int tmp = m_Vertex[i].bond[j];
                            // Both endpoints are shifted by m_Center, which is how MoveCubes moves
                            // the drawn outline.
                            point[0].X = m_Center.x + m_Vertex[i].point.X;
                            point[0].Y = m_Center.y + m_Vertex[i].point.Y;
                            point[1].X = m_Center.x + m_Vertex[tmp].point.X;
                            point[1].Y = m_Center.y + m_Vertex[tmp].point.Y;
                            gra.DrawLine(pen, point[0], point[1]);
                        }
                    }
                }

                // 縦1列づつの線を描画
                if (m_ColorStdVar.Count != 0)
                {
                    Pen pen1 = new Pen(Color.Magenta, 2);
                    // The loop stops at Count - 1 so that i + 1 stays in range, giving Count - 1
                    // segments between neighbouring entries.
                    for (i = 0; i < m_ColorStdVar.Count - 1; i++)
                    {
                        point[0].X = m_Vertex[m_ColorStdVar[i]].point.X;
                        point[0].Y = m_Vertex[m_ColorStdVar[i]].point.Y;
                        point[1].X = m_Vertex[m_ColorStdVar[i + 1]].point.X;
                        point[1].Y = m_Vertex[m_ColorStdVar[i + 1]].point.Y;
                        gra.DrawLine(pen1, point[0], point[1]);
                    }
                    pen1.Dispose();
                    pen1 = null;
                }
            }
            #endregion
        }

        public class clsThreeD
        {
            /// <summary>
            /// These limits are in radians and are used only by TurnPolar.
            /// </summary>
            public double MaxRot { get; private set; }
            public double MinRot { get; private set; }
            public double MaxInc { get; private set; }
            public double MinInc { get; private set; }

            public clsThreeD( double dMaxRot, double dMinRot, double dMaxInc, double dMinInc)
            {
                MaxRot = dMaxRot;
                MinRot = dMinRot;
                MaxInc = dMaxInc;
                MinInc = dMinInc;
            }
            /// <summary>
            /// 座標の変換計算
            /// </summary>
            /// <param name="ViewPolar"> 視点の極座標</param>
            /// <param name="pVertex"> 変換する頂点</param>
            public void TransferScreen( Polar ViewPolar, ref Vertex pVertex )
            {
                // Row 0 is the horizontal screen axis (-sin rot, cos rot, 0), row 1 the vertical
                // axis, and row 2 the direction from the eye toward the origin, so multiplying by
                // the matrix gives camera coordinates with z as depth.
                double[,] matrix = new double[3, 3];
                Vertex ViewVertex = new Vertex();

                double r = ViewPolar.r;
                double phi = System.Math.Cos(ViewPolar.inclination);    // 傾斜

                matrix[0, 0] = ((-1) * System.Math.Sin(ViewPolar.rotation));
                matrix[0, 1] = System.Math.Cos(ViewPolar.rotation);
                matrix[0, 2] = 0;
                matrix[1, 0] = ((-1) * System.Math.Sin(ViewPolar.inclination) * System.Math.Cos(ViewPolar.rotation));
                matrix[1, 1] = ((-1) * System.Math.Sin(ViewPolar.inclination) * System.Math.Sin(ViewPolar.rotation));
                matrix[1, 2] = System.Math.Cos(ViewPolar.inclination);
                matrix[2, 0] = ((-1) * System.Math.Cos(ViewPolar.inclination) * System.Math.Cos(ViewPolar.rotation));
                matrix[2, 1] = ((-1) * System.Math.Cos(ViewPolar.inclination) * System.Math.Sin(ViewPolar.rotation));
                matrix[2, 2] = ((-1) * System.Math.Sin(ViewPolar.inclination));
                // Only the rotation is built here; TransferVertex subtracts the eye position
                // before applying it.
                TransferVertex(matrix, ViewPolar, ref pVertex);    // X,Y取り出し
            }

            /// <summary>
            /// 頂点の画面座標計算
            /// </summary>
            /// <param name="matrix"></param>
            /// <param name="ViewPolar"></param>
            /// <param name="pVertex"></param>
            public void TransferVertex(double[,] matrix, Polar ViewPolar, ref Vertex pVertex)
            {
                double x, y, z;
                Vertex v0 = new Vertex();

                // The eye position is recomputed from ViewPolar for each vertex.
                PolarToVertex(ViewPolar, ref v0);
                x = matrix[0, 0] * (pVertex.x - v0.x) + matrix[0, 1] * (pVertex.y - v0.y) + matrix[0, 2] * (pVertex.z - v0.z);
                y = matrix[1, 0] * (pVertex.x - v0.x) + matrix[1, 1] * (pVertex.y - v0.y) + matrix[1, 2] * (pVertex.z - v0.z);
                z = matrix[2, 0] * (pVertex.x - v0.x) + matrix[2, 1] * (pVertex.y - v0.y) + matrix[2, 2] * (pVertex.z - v0.z);
                // Dividing depth by 300 and then x by it equals x * 300 / depth, a perspective
                // divide. Example: with r = 800 and both angles 0 the eye is at (800,0,0); vertex
                // (50,50,50) gives x = 50, y = 50, z = 750 / 300 = 2.5, so it lands at pixel (35 +
                // 20, 35 + 20) = (55,55).
                z /= 300;
                pVertex.point.X = (int)(RUBIC_X + (x / z));
                pVertex.point.Y = (int)(RUBIC_Y + (y / z));
            }

            /// <summary>
            /// 極座標から座標に変換
            /// </summary>
            /// <param name="polar"></param>
            /// <param name="pVertex"></param>
            public void PolarToVertex(Polar polar, ref Vertex pVertex)
            {
                // The caller's variable is replaced with a new Vertex and not updated in place;
                // the cast to int truncates each coordinate.
                pVertex = new Vertex();
                pVertex.x = (int)(polar.r * System.Math.Cos(polar.inclination) * System.Math.Cos(polar.rotation));
                pVertex.y = (int)(polar.r * System.Math.Cos(polar.inclination) * System.Math.Sin(polar.rotation));
                pVertex.z = (int)(polar.r * System.Math.Sin(polar.inclination));
            }

            public void TurnPolar( ref Polar new_polar, Polar old_polar, double dRotation, double dInclination)
            {
                // new_polar receives the summed angles and is clamped below, and its
                // r is left as the caller set it.
                new_polar.rotation = old_polar.rotation + dRotation;
                new_polar.inclination = old_polar.inclination + dInclination;

                // A limit is applied only when its maximum is above -2π, so passing -2π or less as
                // the maximum turns clamping off for that angle.
                if (MaxRot > -2 * Math.PI)
                {
                    if (new_polar.rotation > MaxRot)
                    {
                        new_polar.rotation = MaxRot;
                    }
                    else if ( new_polar.rotation < MinRot)
                    {
                        new_polar.rotation = MinRot;
                    }
                }
                if( MaxInc > -2 * Math.PI)
                {
                    if( new_polar.inclination > MaxInc)
                    {
                        new_polar.inclination = MaxInc;
                        return;
                    }
                    else if(new_polar.inclination < MinInc)
                    {
                        new_polar.inclination = MinInc;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// ルビックキューブクラス
        /// </summary>
        private class clsRubic
        {
            #region 変数宣言
            /// <summary>
            /// The setter is private; TurnViewPoint replaces the whole object, while InitWorld,
            /// SetPolar and DrawRubic change its fields in place.
            /// </summary>
            public Polar ViewPolar { get; private set; } = new Polar();
            /// <summary>
            /// Snapshot of the view taken at mouse-down. Drag deltas are added to this and not to
            /// the current view, so every move sets the view from the press position, with no
            /// build-up from earlier moves.
            /// </summary>
            private Polar m_OldViewPolar = new Polar();

            private Vertex m_ViewVertex;

            private clsThreeD m_pThreeD;

            /// <summary>
            /// Used as the viewing distance r.
            /// </summary>
            private int m_scale;
            private Point m_ClickPoint;

            /// <summary>
            /// Every method here works on element 0 only.
            /// </summary>
            private clsBond[] m_pBond = new clsBond[3];
            #endregion

            #region 関数

            /// <summary>
            /// 描画
            /// </summary>
            /// <param name="gra"></param>
            /// <param name="pen"></param>
            /// <param name="scale"></param>
            public void DrawRubic(System.Drawing.Graphics gra, System.Drawing.Pen pen, int scale)
            {
                // Only r changes here; the drawn points stay those of the last TransferScreen, so
                // a new scale shows only after something calls TransferScreen.
                m_scale = scale;
                ViewPolar.r = m_scale;

                m_pBond[0].DrawBond(gra, pen, m_ViewVertex);
            }

            /// <summary>
            /// クラス初期化
            /// </summary>
            /// <param name="iScale"></param>
            public clsRubic(int iScale, double dMaxRot, double dMinRot, double dMaxInc, double dMinInc)
            {
                int i = 0;
                int j = 0;
                int k = 0;

                // Created first, because the clsBond built next stores this reference.
                m_pThreeD = new clsThreeD(dMaxRot, dMinRot, dMaxInc, dMinInc);
                m_scale = iScale;
                m_pBond[0] = new clsBond(i, j, k, ref m_pThreeD);

                // The view is reset before projecting, so every vertex has a valid screen point
                // before the first draw.
                InitWorld();
                this.TransferScreen();
            }

            /// <summary>
            /// 視点を初期値に戻す
            /// </summary>
            public void InitWorld()
            {
                ViewPolar.r = m_scale;
                ViewPolar.rotation = 0;
                ViewPolar.inclination = 0;

                // The eye position is cached in Cartesian form.
                m_pThreeD.PolarToVertex(ViewPolar, ref m_ViewVertex);
            }
            /// <summary>
            /// 座標の変換(画面に映る頂点を計算)
            /// </summary>
            public void TransferScreen()
            {
                m_pBond[0].TransferScreen(ViewPolar);
            }

            
            /// <summary>
            /// クリックした点から少しでも動かせば、回転するようにフラグを立てる
            /// </summary>
            /// <param name="point"></param>
            public void SetClickPoint(Point point)
            {
                // The current view is copied to m_OldViewPolar before the click point is stored,
                // so later drags are measured from this press.
                this.SetViewPolar();
                m_ClickPoint.X = point.X;
                m_ClickPoint.Y = point.Y;
            }
            
            /// <summary>
            /// 見る方向(極座標）情報を変える
            /// </summary>
            /// <param name="point"></param>
            public void TurnViewPoint(Point point)
            {
                // Pixel deltas from the click point, scaled to radians at 1/3000 per pixel:
                // dragging 300 pixels to the left gives rot = +300, which is +0.1 rad.
                double rot = (m_ClickPoint.X - point.X);
                double inc = (m_ClickPoint.Y - point.Y);

                Polar new_polar = new Polar();
                // TurnPolar keeps the r it is given, so the current distance is copied in first.
                new_polar.r = ViewPolar.r;
                m_pThreeD.TurnPolar(ref new_polar, m_OldViewPolar, (rot / 3000), (inc / 3000));

                // ViewPolar now refers to a new object, so a reference to the old one obtained
                // earlier no longer tracks the view.
                ViewPolar = new_polar;
                m_pThreeD.PolarToVertex(ViewPolar, ref m_ViewVertex);

                this.TransferScreen();
            }

            /// <summary>
            /// ｷｭｰﾌﾞを動かす
            /// </summary>
            /// <param name="point"></param>
            public void MoveCubes(Point point)
            {
                double rot = (m_ClickPoint.X - point.X);
                double inc = (m_ClickPoint.Y - point.Y);

                // The offset equals the drag distance, point minus click: dragging 10 pixels right
                // and 5 down shifts the edges by (+10,+5).
                m_pBond[0].m_Center.x = -(int)(rot);
                m_pBond[0].m_Center.y = -(int)(inc);

                this.TransferScreen();
            }

            /// <summary>
            /// Angles are radians and are set directly, with no clamping against the clsThreeD
            /// limits.
            /// </summary>
            public void SetPolar( double dRot, double dInc)
            {
                ViewPolar.rotation = dRot;
                ViewPolar.inclination = dInc;

                m_pThreeD.PolarToVertex(ViewPolar, ref m_ViewVertex);
                this.TransferScreen();
            }
            /// <summary>
            /// 古い奴に新しい奴を代入する
            /// </summary>
            public void SetViewPolar()
            {
                // Fields are copied and no reference is kept, so TurnViewPoint replacing ViewPolar
                // leaves this snapshot unchanged.
                m_OldViewPolar.r = ViewPolar.r;
                m_OldViewPolar.rotation = ViewPolar.rotation;
                m_OldViewPolar.inclination = ViewPolar.inclination;
            }
            #endregion
        }
    #region イベント関数
        /// <summary>
        /// 再描画
        /// </summary>
        private void ondraw()
        {
        }
        private void SetInfo()
        {
        }

        private void SetIncRot()
        {
        }
    #endregion

    #region マウスイベント
        /// <summary>
        /// マウスダウンイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pictBox_MouseDown(object sender, MouseEventArgs e)
        {
            Point pt;
            pt = new Point();
            pt.X = e.X;
            pt.Y = e.Y;
            if (m_pRubic != null)
            {
                // Left and right presses do the same thing: raise the flag and snapshot the view
                // at the click point.
                if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
                {
                    this.nFlags = true;
                    m_pRubic.SetClickPoint(pt);
                }
                else if ((e.Button & MouseButtons.Right) == MouseButtons.Right)
                {
                    this.nFlags = true;
                    m_pRubic.SetClickPoint(pt);
                }
                this.ondraw();
                this.SetInfo();
            }
            // Stored even while m_pRubic is null, so a following move event at the same pixel is
            // skipped.
            _pBefPoint = new Point(pt.X, pt.Y);
        }

        /// <summary>
        /// マウスアップイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pictBox_MouseUp(object sender, MouseEventArgs e)
        {
            Point pt;
            pt = new Point();
            pt.X = e.X;
            pt.Y = e.Y;
            // Only a left or right release clears the flag; other buttons leave it as it was.
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                this.nFlags = false;
            }
            else if ((e.Button & MouseButtons.Right) == MouseButtons.Right)
            {
                this.nFlags = false;
            }
            this.ondraw();
            this.SetIncRot();
            this.SetInfo();
        }

        private Point _pBefPoint;

        public void SetIncRot( double dDegInc, double dDegRot)
        {
        }
        
        /// <summary>
        /// マウスムーブイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pictBox_MouseMove(object sender, MouseEventArgs e)
        {
            Point pt;
            pt = new Point();
            pt.X = e.X;
            pt.Y = e.Y;
            // A move to the same pixel as the last event is ignored, so no reprojection happens
            // without a real change.
            if( _pBefPoint == pt)
            {
                return;
            }
            else
            {
                _pBefPoint = new Point(pt.X, pt.Y);
            }
            if (m_pRubic != null)
            {
                // Only a left-button drag turns the view; the right-button branch does nothing.
                if ((this.nFlags == true) && ((e.Button & MouseButtons.Left) == MouseButtons.Left))
                {
                    m_pRubic.TurnViewPoint(pt);
                    this.ondraw();
                    this.SetIncRot();
                    this.SetInfo();
                    return;
                }
                else if ((this.nFlags == true) && ((e.Button & MouseButtons.Right) == MouseButtons.Right))
                {
                }
            }
        }
        /// <summary>
        /// Converts the degree argument to radians: 180 gives π.
        /// </summary>
        private double GetRadianToDegree( double dDegree)
        {
            return (dDegree / 180.0) * System.Math.PI;
        }

        /// <summary>
        /// Converts the radian argument to degrees: π gives 180.
        /// </summary>
        private double GetDegreeToRadian( double dRagian)
        {
            return (dRagian * 180.0) / System.Math.PI;
        }
        #endregion

        /// <summary>
        /// pictBoxのマウスホイールイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pictureBox1_MouseWheel(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// ラベルのスパイン回数操作関数
        /// </summary>
        /// <param name="lbl"></param>
        /// <param name="iValue"></param>
        /// <param name="bDef"></param>
        private void lblInt_SetText(Label lbl, int iValue, bool bDef = false)
        {
            string st = DEF_STR;
            if (!bDef)
            {
                // Plain integer text, with no padding or unit.
                st = String.Format("{0}", iValue);
            }
            lbl.Text = st;
        }

        /// <summary>
        /// ラベルの角度操作関数
        /// </summary>
        /// <param name="lbl"></param>
        /// <param name="iValue"></param>
        /// <param name="dValue"></param>
        /// <param name="bDef"></param>
        private void lblAngle_SetText(Label lbl, int iValue, double dValue, bool bDef = false)
        {
            string st = DEF_STR;
            if (!bDef)
            {
                st = String.Format("{0}", iValue);
                // _bDebug is initialised to true, so the raw double is appended with three
                // decimals: 45 and 0.7854 give "45 (0.785)".
                if (_bDebug)
                {
                    st += String.Format(" ({0:0.000})", dValue);
                }
            }
            lbl.Text = st;
        }

        private int _iMaxRot;
        private int _iMinRot;
        private int _iMaxInc;
        private int _iMinInc;

        public int Inclination { get; private set; }   // 傾斜
        public int Rotation { get; private set; }      // 回転

        private bool _bDebug = true;

        private const int SCALE = 800;

        private void uclRubic_Load(object sender, EventArgs e)
        {
        }
    }
}
