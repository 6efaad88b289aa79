using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Flounder
{
    /// <summary>
    /// 画像処理管理クラス.
    /// </summary>
    public class clsImageFunc : IDisposable
    {
        #region 定数

        /// <summary> マスク色 </summary>
        private readonly Color COLOR_SHOW_AREA = Color.FromArgb( 150, 0, 120, 120 );

        /// <summary> マスク色 </summary>
        private readonly Color COLOR_SHOW_AREA_REVERSAL = Color.FromArgb( 100, 150, 75, 150 );

        /// <summary> 消しゴム色 </summary>
        private readonly Color COLOR_ERASE = Color.Magenta;

        /// <summary> マスク色(表示色用) </summary>
        private readonly Color COLOR_MASK = Color.FromArgb( 255, Color.Gold );

        /// <summary> 書き込み色(表示色用の色が判別できない場合が有る為) </summary>
        private readonly Color COLOR_TEMP = Color.Red;

        /// <summary> 分割枠線色 </summary>
        private readonly Color COLOR_FRAME = Color.FromArgb( 200, 110, 110, 255 );

        /// <summary> 分割枠のサイズ( 10 / 倍率 ) </summary>
        private const int PIXEL_FRAME_CENTER = 10;

        /// <summary> 分割枠を表示する倍率 </summary>
        private const float LIMIT_SUB_FLAME = 20F;

        /// <summary>
        /// 分割枠を表示する倍率
        /// </summary>
        public int SUB_FRAME { get { return ( int )LIMIT_SUB_FLAME; } }

        #endregion

        #region プロパティ

        /// <summary>
        /// 背景画像の幅
        /// </summary>
        public int BackWidth { get; private set; } = 0;

        /// <summary>
        /// 背景画像の高さ
        /// </summary>
        public int BackHeight { get; private set; } = 0;

        /// <summary>
        /// メイン編集画像の幅
        /// </summary>
        public int MainWidth { get; private set; } = 0;

        /// <summary>
        /// メイン編集画像の高さ
        /// </summary>
        public int MainHeight { get; private set; } = 0;

        /// <summary>
        /// サムネイル画像の幅
        /// </summary>
        public int ThumbWidth { get; private set; } = 0;

        /// <summary>
        /// サムネイル画像の高さ
        /// </summary>
        public int ThumbHeight { get; private set; } = 0;

        /// <summary>
        /// サムネイルビットマップ(読みだし用)
        /// </summary>
        public Bitmap ThumbBitmap { get { return m_bmpThumbPublic; } }

        /// <summary>
        /// マージンの幅
        /// </summary>
        public int MarginWidth { get { return ( BackWidth - MainWidth ) / 2; } }

        /// <summary>
        /// マージンの高さ
        /// </summary>
        public int MarginHeight { get { return ( BackHeight - MainHeight ) / 2; } }

        /// <summary>
        /// 横方向倍率
        /// </summary>
        public double MainScaleWidth { get { return MainMatrix.Elements[0]; } }

        /// <summary>
        /// 縦方向倍率
        /// </summary>
        public double MainScaleHeight { get { return MainMatrix.Elements[3]; } }

        /// <summary>
        /// 倍率
        /// </summary>
        public double MainScale { get { return ( MainScaleWidth + MainScaleHeight ) / 2d; } }

        /// <summary>
        /// 倍率(横方向) %
        /// </summary>
        public int MainScaleWidth100 { get { return ( int )Math.Round( MainScaleWidth * 100d, 0, MidpointRounding.AwayFromZero ); } }

        /// <summary>
        /// 倍率(縦方向) %
        /// </summary>
        public int MainScaleHeight100 { get { return ( int )Math.Round( MainScaleHeight * 100d, 0, MidpointRounding.AwayFromZero ); } }

        /// <summary>
        /// 倍率 %
        /// </summary>
        public int MainScale100 { get { return ( MainScaleWidth100 + MainScaleHeight100 ) / 2; } }

        /// <summary>
        /// 開始座標X
        /// </summary>
        public float TopLeftX { get { return MainMatrix.Elements[ 4 ]; } }

        /// <summary>
        /// 開始座標Y
        /// </summary>
        public float TopLeftY { get { return MainMatrix.Elements[ 5 ]; } }

        #endregion

        #region メンバ変数

        /// <summary>
        /// アクティブにするレイヤー
        /// ビットで重ね合わせが出来る 0:アクティブレイヤーなし 1:レイヤー1 2:レイヤー2 3:レイヤー1,2
        /// </summary>
        public int EnableLayer { get; set; } = 0;

        /// <summary>
        /// Private copy of the source picture at full back size, margins included; MainBitmap,
        /// SetThumbImage and GetThumbnailOrgBitmap read from it, and only ChangeOriginalBitmap
        /// replaces it.
        /// </summary>
        Bitmap m_bmpMainOriginal = null;  // オリジナル
        /// <summary>
        /// Mask layer with the same size as the back image, transparent wherever nothing is drawn;
        /// the layer-writing methods replace it with a new bitmap instead of editing it in place,
        /// and GetMaskData reads it back.
        /// </summary>
        Bitmap m_bmpMainLayer1 = null;    // レイヤー1
        /// <summary>
        /// Second overlay, null until CreateLayerBitmap(2) runs or DrawReset runs with bit 2 of
        /// EnableLayer set; any path that copies or draws it before then fails on the null bitmap.
        /// </summary>
        Bitmap m_bmpMainLayer2 = null;    // レイヤー2
        /// <summary>
        /// Preview stroke, rebuilt on a blank bitmap whenever a layer-writing method runs with
        /// bDecision false and dropped once a shape is committed; MainBitmap draws it above both
        /// layers.
        /// </summary>
        Bitmap m_bmpMainDraw = null;      // 一時描画
        Bitmap m_bmpAction = null;        // 動作 [未使用]
        /// <summary>
        /// Thumbnail of the main region without the view rectangle; SetThumbShowArea works on a
        /// copy of it each time, so rectangles from earlier calls never pile up.
        /// </summary>
        Bitmap m_bmpThumbOriginal = null; // サムネイルオリジナル
        /// <summary>
        /// Thumbnail handed out through ThumbBitmap: a plain copy after SetThumbImage, or the copy
        /// with the view rectangle after SetThumbShowArea. Each rebuild disposes the previous
        /// instance, so callers must not keep a reference across those calls.
        /// </summary>
        Bitmap m_bmpThumbPublic = null;   // サムネイル表示用

        /// <summary>
        /// Graphics
        /// </summary>
        public Graphics MainGraphics { get; private set; } = null;

        /// <summary>
        /// Matrix
        /// </summary>
        public Matrix MainMatrix { get; private set; } = null;

        /// <summary>
        /// サムネイルのGraphics
        /// </summary>
        public Graphics ThumbGraphics { get; private set; } = null;

        /// <summary>
        /// Factor from main-region pixels to thumbnail pixels chosen in SetThumbImage, e.g. 0.5
        /// when a 400-pixel-wide main region fits a 200-pixel-wide thumbnail; the thumbnail
        /// converters multiply or divide by it.
        /// </summary>
        double m_dThumbScale = 1D;        // サムネイルの縦横比

        /// <summary>
        /// Size of the on-screen view in screen pixels, set only through SetMainShowSize;
        /// GetAreaPos adds it to find the bottom-right of the visible part, so until that call both
        /// corners coincide.
        /// </summary>
        int m_iMainShowWidth = 0;   // メインの表示サイズ 幅
        int m_iMainShowHeight = 0;  // メインの表示サイズ 高さ

        /// <summary>
        /// Visible part of the main image in thumbnail pixels: element 0 is the top-left and
        /// element 1 the bottom-right. SetThumbShowArea writes it and GetMainMsPosToThumb reads it,
        /// so the latter reflects the last SetThumbShowArea call.
        /// </summary>
        Point[] m_posThumbShowArea = new Point[ 2 ];    // サムネイルの枠
        /// <summary>
        /// Chooses the tint of the thumbnail view rectangle in SetThumbShowArea; set by the
        /// constructor and by ChangeOriginalBitmap.
        /// </summary>
        bool m_bDrawReversal = false;

        /// <summary>
        /// 描画チェック
        /// </summary>
        int[][] m_arrDefMask = null;

        /// <summary>
        /// マージン
        /// </summary>
        bool m_bMargin = false;

        /// <summary>
        /// エラーメッセージ
        /// </summary>
        public string ErrMsg { get; private set; } = "";

        /// <summary>
        /// エラートレース
        /// </summary>
        public string ErrTrace { get; private set; } = "";

        #endregion

        #region メソッド

        #region 初期処理・終了処理

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="bmp">元画像</param>
        /// <param name="iMainWidth">メイン画像の幅</param>
        /// <param name="iMainHeight">メイン画像の高さ</param>
        /// <param name="iThumbMaxWidth">サムネイルの最大幅</param>
        /// <param name="iThumbMaxHeight">サムネイルの最大高さ</param>
        /// <param name="arrDraw">描画済みのデータ</param>
        /// <param name="bReversal">塗りつぶし領域反転</param>
        public clsImageFunc( Bitmap bmp, int iMainWidth, int iMainHeight, int iThumbMaxWidth, int iThumbMaxHeight, int[][] arrDraw, bool bReversal )
        {
            // Without a source bitmap the constructor stops here, leaving all sizes at 0 and every
            // bitmap, MainMatrix and the mask null, so most other members would then fail.
            if ( bmp == null )
            {
                return;
            }
            // A pixel copy is kept, so the caller may dispose its own bitmap after construction.
            m_bmpMainOriginal = new Bitmap( bmp );
            // The back size is the whole source picture; MainWidth and MainHeight describe a
            // region inside it that MarginWidth and MarginHeight center, e.g. back 110x90 with
            // main 100x80 gives margins 5 and 5 (integer halves).
            BackWidth = bmp.Width;
            BackHeight = bmp.Height;
            MainWidth = iMainWidth;
            MainHeight = iMainHeight;
            // A new Matrix is the identity, so before any SetScale, MovePicture or SetMatrix the
            // picture shows at scale 1 with no offset.
            MainMatrix = new Matrix();
            m_bDrawReversal = bReversal;
            m_arrDefMask = arrDraw;
            // The mask rows are deep-copied so later edits by the caller to arrDraw do not change
            // what DrawReset restores; a null arrDraw leaves the mask null for the check below.
            if ( arrDraw != null )
            {
                m_arrDefMask = new int[ arrDraw.Length ][];
                for ( int i = 0; i < arrDraw.Length; ++i )
                {
                    m_arrDefMask[ i ] = new int[ arrDraw[ i ].Length ];
                    Array.Copy( arrDraw[ i ], m_arrDefMask[ i ], arrDraw[ i ].Length );
                }
            }

            // 描画済みのデータがあれば初期描画値とする
            if ( m_arrDefMask != null )
            {
                // The mask array covers the main region and is painted at the margin offset in
                // COLOR_MASK, the one color GetMaskData later recognises, so an unchanged layer
                // reads back as the same array.
                m_bmpMainLayer1 = CreateBmpDraw( COLOR_MASK, BackWidth, BackHeight, m_arrDefMask );
            }
            else
            {
                // A new Bitmap starts fully transparent, so an empty layer adds nothing when
                // composited. Layer 2 is not created here.
                m_bmpMainLayer1 = new Bitmap( BackWidth, BackHeight );
            }

            // サムネイルの作成
            SetThumbImage( iThumbMaxWidth, iThumbMaxHeight );
        }

        /// <summary>
        /// ヒープ解放
        /// </summary>
        public void Dispose()
        {
            // オリジナル
            if ( m_bmpMainOriginal != null )
            {
                m_bmpMainOriginal.Dispose();
                m_bmpMainOriginal = null;
            }

            // 描画用
            if ( m_bmpMainDraw != null )
            {
                m_bmpMainDraw.Dispose();
                m_bmpMainDraw = null;
            }

            // アクション
            if ( m_bmpAction != null )
            {
                m_bmpAction.Dispose();
                m_bmpAction = null;
            }

            // レイヤー１
            if ( m_bmpMainLayer1 != null )
            {
                m_bmpMainLayer1.Dispose();
                m_bmpMainLayer1 = null;
            }

            // レイヤー２
            if ( m_bmpMainLayer2 != null )
            {
                m_bmpMainLayer2.Dispose();
                m_bmpMainLayer2 = null;
            }

            // サムネイルオリジナル
            if ( m_bmpThumbOriginal != null )
            {
                m_bmpThumbOriginal.Dispose();
                m_bmpThumbOriginal = null;
            }

            // サムネイル用
            if ( m_bmpThumbPublic != null )
            {
                m_bmpThumbPublic.Dispose();
                m_bmpThumbPublic = null;
            }

            // グラフィックス
            if ( MainGraphics != null )
            {
                // MainGraphics may be one passed in through SetGraphics or made by
                // CreateGraphices; either way it is disposed here.
                MainGraphics.Dispose();
                MainGraphics = null;
            }

            // マトリクス
            if ( MainMatrix != null )
            {
                // MainMatrix may be a Matrix handed in through SetMatrix(Matrix), and that object
                // is disposed here as well.
                MainMatrix.Dispose();
                MainMatrix = null;
            }

            // サムネイルのグラフィックス
            if ( ThumbGraphics != null )
            {
                ThumbGraphics.Dispose();
                ThumbGraphics = null;
            }
        }

        /// <summary>
        /// コンストラクタ(ファイル切り替え用)
        /// </summary>
        public void ChangeOriginalBitmap( Bitmap bmp, bool bReversal )
        {
            if ( bmp == null )
            {
                return;
            }
            // Only the original is swapped: layers, preview, mask and view matrix stay as they
            // are, and the thumbnail is rebuilt with the current thumbnail size used as the new
            // size limit.
            m_bmpMainOriginal = new Bitmap( bmp );
            m_bDrawReversal = bReversal;

            // サムネイル再作成
            SetThumbImage( ThumbWidth, ThumbHeight );
        }

        #endregion

        #region 画像処理

        /// <summary>
        ///  メインイメージビットマップの作成
        /// </summary>
        public Bitmap MainBitmap()
        {
            Bitmap bmpRet = null;

            // Returns a new bitmap for the caller: a copy of the original with layer 1, layer 2
            // and the preview drawn on in that order, as selected by the bits of EnableLayer.
            bmpRet = new Bitmap( m_bmpMainOriginal );

            // レイヤー１・２
            if ( ( EnableLayer & 1 ) > 0 || ( EnableLayer & 2 ) > 0 )
            {
                // The preview is composited only inside this block, so with EnableLayer 0 the
                // result is the plain original even when a preview exists.
                using ( Graphics g = Graphics.FromImage( bmpRet ) )
                {
                    // レイヤー１
                    if ( ( EnableLayer & 1 ) > 0 )
                    {
                        // Layers are back-image sized, so drawing at 0,0 with BackWidth x
                        // BackHeight lines them up pixel for pixel with the original; a set bit 2
                        // requires layer 2 to exist.
                        g.DrawImage( m_bmpMainLayer1, 0, 0, BackWidth, BackHeight );
                    }

                    // レイヤー２
                    if ( ( EnableLayer & 2 ) > 0 )
                    {
                        g.DrawImage( m_bmpMainLayer2, 0, 0, BackWidth, BackHeight );
                    }

                    // 一時描画
                    if ( m_bmpMainDraw != null )
                    {
                        g.DrawImage( m_bmpMainDraw, 0, 0, BackWidth, BackHeight );
                    }
                }
            }

            // Forces a full garbage collection after every composite; most drawing methods below
            // end with the same call in their finally blocks.
            GC.Collect();
            return bmpRet;
        }

        /// <summary>
        /// 描画レイヤーの作成
        /// </summary>
        /// <param name="iLayerNo">レイヤーNO</param>
        public void CreateLayerBitmap( int iLayerNo )
        {
            // レイヤー２のみ操作
            if ( iLayerNo == 2 )
            {
                // イメージの解放
                if ( m_bmpMainLayer2 != null )
                {
                    // Any other layer number is ignored; for 2 the old layer is disposed and
                    // replaced with an empty transparent one, discarding everything drawn on it.
                    m_bmpMainLayer2.Dispose();
                    m_bmpMainLayer2 = null;
                }

                // レイヤー２の作成
                m_bmpMainLayer2 = new Bitmap( BackWidth, BackHeight );
            }
        }

        #endregion

        #region 表示関連処理

        /// <summary>
        /// サムネイルの作成
        /// </summary>
        /// <param name="iMaxWidth">サムネイルの最大幅</param>
        /// <param name="iMaxHeight">サムネイルの最大高さ</param>
        private void SetThumbImage( int iMaxWidth, int iMaxHeight )
        {
            // Takes the smaller of the two ratios so the thumbnail fits both limits with the main
            // region's aspect ratio, e.g. main 400x200 into 200x150 gives ratios 0.5 and 0.75,
            // scale 0.5, thumbnail 200x100.
            double dWidthRatio = ( double )iMaxWidth / MainWidth;
            double dHeightRatio = ( double )iMaxHeight / MainHeight;
            double dScale = dWidthRatio;

            // 横に合わせる
            if ( dWidthRatio > dHeightRatio )
            {
                // 縦に合わせる
                dScale = dHeightRatio;
            }

            m_dThumbScale = dScale;

            // The casts truncate, so a 333-pixel width at scale 0.5 gives 166, not 167.
            ThumbWidth = ( int )( MainWidth * m_dThumbScale );
            ThumbHeight = ( int )( MainHeight * m_dThumbScale );

            // The earlier thumbnail is disposed before a new one of the new size replaces it.
            if ( m_bmpThumbOriginal != null )
            {
                m_bmpThumbOriginal.Dispose();
                m_bmpThumbOriginal = null;
            }

            // サムネイル作成
            m_bmpThumbOriginal = new Bitmap( ThumbWidth, ThumbHeight );
            // Nearest-neighbour sampling keeps hard pixel edges in the shrunk picture instead of
            // blending neighbouring pixels.
            using ( Graphics g = Graphics.FromImage( m_bmpThumbOriginal ) )
            {
                // 最近傍法
                g.InterpolationMode = InterpolationMode.NearestNeighbor;

                // The rectangle named srcArea is passed in DrawImage's destination position and
                // destArea in its source position, so the main region of the original, starting at
                // the margin, is shrunk to fill the whole thumbnail.
                Rectangle destArea = new Rectangle( MarginWidth, MarginHeight, MainWidth, MainHeight );
                Rectangle srcArea = new Rectangle( 0, 0, ThumbWidth, ThumbHeight );

                g.DrawImage( m_bmpMainOriginal, srcArea, destArea, GraphicsUnit.Pixel );
            }

            // The public thumbnail is a separate copy, so SetThumbShowArea can later draw its
            // rectangle on yet another copy while m_bmpThumbOriginal stays without one.
            if ( m_bmpThumbPublic != null )
            {
                m_bmpThumbPublic.Dispose();
                m_bmpThumbPublic = null;
            }

            // 表示用はコピー
            m_bmpThumbPublic = new Bitmap( m_bmpThumbOriginal );
        }

        /// <summary>
        ///  描画領域の設定
        /// </summary>
        /// <param name="objGr">Graphics</param>
        public void SetGraphics( Graphics objGr )
        {
            // The stored Graphics is later disposed by ResizeGraphics, ResetGraphics or Dispose.
            MainGraphics = objGr;

            // Graphics.Transform stores a copy of the matrix, so later SetScale or MovePicture
            // calls reach this Graphics only when DrawGraphics assigns the transform again.
            if ( MainMatrix != null )
            {
                // 変換行列の指定
                MainGraphics.Transform = MainMatrix;
            }

            // 補完モードの指定 最近傍法
            MainGraphics.InterpolationMode = InterpolationMode.NearestNeighbor;
            // Half pixel offset together with nearest-neighbour interpolation makes each picture
            // pixel a solid block aligned to the transform when zoomed in, rather than a block
            // shifted by half a pixel.
            MainGraphics.PixelOffsetMode = PixelOffsetMode.Half;
        }

        /// <summary>
        /// 拡大縮小率の変更
        /// </summary>
        /// <param name="x">座標X</param>
        /// <param name="y">座標Y</param>
        /// <param name="dScale">倍率</param>
        /// <param name="bAbsolute">倍率を相対に変換するか true:する false:しない </param>
        public void SetScale( int x, int y, double dScale, bool bAbsolute )
        {
            // Zooms about the screen point (x, y): the point is moved to the origin, scaled and
            // moved back, so it stays fixed while the picture grows or shrinks around it. All
            // three steps are appended, so they act after the existing view transform.
            double dTemp = dScale;

            if ( bAbsolute == true )
            {
                // With bAbsolute the requested scale becomes a factor relative to the current
                // average scale, e.g. current 2.0 and requested 3.0 give 1.5; without it dScale is
                // applied directly as that factor.
                dTemp = dScale / MainScale;
            }

            // 移動
            MainMatrix.Translate( -x, -y, MatrixOrder.Append );

            // 拡大率
            MainMatrix.Scale( ( float )dTemp, ( float )dTemp, MatrixOrder.Append );

            // 移動
            MainMatrix.Translate( x, y, MatrixOrder.Append );
        }

        /// <summary>
        /// 移動した分だけ変換行列を作成
        /// </summary>
        /// <param name="iMoveX">移動先のX座標</param>
        /// <param name="iMoveY">移動先のY座標</param>
        public void MovePicture( int iMoveX, int iMoveY )
        {
            // The translation is appended after any scaling, so the offset is in screen pixels: at
            // scale 2 a move of 10 shifts the picture 10 screen pixels, which is 5 picture pixels.
            MainMatrix.Translate( iMoveX, iMoveY, MatrixOrder.Append );
        }

        /// <summary>
        /// 管理セットのメインビットマップの取得
        /// </summary>
        /// <param name="img"></param>
        public void CreateGraphices( Image img )
        {
            // Creates a Graphics drawing into img; it has the identity transform until
            // DrawGraphics or SetGraphics applies MainMatrix.
            MainGraphics = Graphics.FromImage( img );
        }

        /// <summary>
        /// メインイメージのリサイズ
        /// </summary>
        public void ResizeGraphics()
        {
            if ( MainGraphics != null )
            {
                // Saves the Graphics' current transform as MainMatrix before disposing it, so zoom
                // and pan survive recreating the drawing surface; Transform returns a copy, so the
                // saved matrix outlives the Graphics.
                MainMatrix = MainGraphics.Transform;
                MainGraphics.Dispose();
                MainGraphics = null;
            }
        }

        /// <summary>
        /// メインイメージグラフィックスの破棄
        /// </summary>
        public void ResetGraphics()
        {
            // Unlike ResizeGraphics this drops the Graphics without saving its transform;
            // MainMatrix keeps whatever it held.
            if ( MainGraphics != null )
            {
                MainGraphics.Dispose();
                MainGraphics = null;
            }
        }

        /// <summary>
        /// 画像の描画
        /// </summary>
        /// <param name="BackColor">背景色</param>
        /// <param name="bmp">表示する画像</param>
        public void DrawGraphics( Color BackColor, Bitmap bmp )
        {
            // Reapplies MainMatrix on each draw because the Graphics holds only a copy of it; with
            // a null MainMatrix the Graphics keeps its current transform. MainGraphics must
            // already be set.
            if ( MainMatrix != null )
            {
                // 変換行列の指定
                MainGraphics.Transform = MainMatrix;
            }

            // Clear fills the whole surface whatever the transform; the image is then drawn at
            // picture origin 0,0, which the transform places on screen.
            MainGraphics.Clear( BackColor );
            MainGraphics.DrawImage( bmp, 0, 0 );
        }

        /// <summary>
        /// 変換行列の指定
        /// </summary>
        /// <param name="Scale">倍率</param>
        /// <param name="StartX">移動原点X</param>
        /// <param name="StartY">移動原点Y</param>
        public void SetMatrix( double Scale, double StartX, double StartY )
        {
            // Builds a pure scale-and-offset matrix: picture x maps to Scale*x - StartX, e.g.
            // Scale 2 and StartX 100 put picture column 50 at screen x 0, so StartX and StartY are
            // in screen pixels.
            MainMatrix = new Matrix( ( float )Scale, 0f, 0f, ( float )Scale, ( float )-StartX, ( float )-StartY );
        }

        /// <summary>
        /// 変換行列の指定
        /// </summary>
        /// <param name="mtx">Matrix</param>
        public void SetMatrix( Matrix mtx )
        {
            // Stores the caller's Matrix object itself, so later SetScale or MovePicture calls
            // change that same object and Dispose disposes it.
            MainMatrix = mtx;
        }

        /// <summary>
        /// メインイメージの表示サイズの設定
        /// </summary>
        /// <param name="iShowWidth">表示サイズ横幅</param>
        /// <param name="iShowHeight">表示サイズ高さ</param>
        public void SetMainShowSize( int iShowWidth, int iShowHeight )
        {
            // Only stored here; GetAreaPos uses these values to find the bottom-right of the
            // visible area.
            m_iMainShowWidth = iShowWidth;
            m_iMainShowHeight = iShowHeight;
        }

        /// <summary>
        /// サムネイルの描画領域枠の取得
        /// </summary>
        /// <param name="retStart">開始座標</param>
        /// <param name="retLast">終了座標</param>
        public void GetShowArea( ref Point retStart, ref Point retLast )
        {
            // Both corners are in main-region picture pixels with the margin already removed; see
            // GetAreaPos for the computation.
            retStart = GetAreaPos( true );
            retLast = GetAreaPos( false );
        }

        /// <summary>
        /// サムネイルの描画領域枠の取得
        /// </summary>
        /// <param name="bStart">開始座標か終了座標か  true：開始 false：終了</param>
        /// <returns>取得した開始座標又は終了座標</returns>
        public Point GetAreaPos( bool bStart )
        {
            double dMoveX = 0;              // 移動量X
            double dMoveY = 0;              // 移動量Y
            double dMoveShowX = 0;          // 移動量＋表示サイズ
            double dMoveShowY = 0;          // 移動量＋表示サイズ
            Point retPos = new Point();

            // Turns the matrix offset into the distance hidden left of and above the view, minus
            // the scaled margin, so 0 means the main region's edge. Example: scale 2, TopLeftX
            // -100, MarginWidth 10 give dMoveX = 100 - 20 = 80 screen pixels.
            dMoveX = -TopLeftX - MarginWidth * MainScaleWidth;
            dMoveY = -TopLeftY - MarginHeight * MainScaleHeight;

            if ( bStart == true )
            {
                // Dividing by the scale converts screen pixels to picture pixels: 80 / 2 = 40 for
                // the start corner.
                dMoveShowX = dMoveX / MainScaleWidth;
                dMoveShowY = dMoveY / MainScaleHeight;
            }
            else
            {
                // The end corner adds the view size first, e.g. (80 + 400) / 2 = 240 for a
                // 400-pixel-wide view; while SetMainShowSize has not been called both corners are
                // equal.
                dMoveShowX = ( dMoveX + m_iMainShowWidth ) / MainScaleWidth;
                dMoveShowY = ( dMoveY + m_iMainShowHeight ) / MainScaleHeight;
            }

            // Midpoints round away from zero, so 40.5 becomes 41 and -40.5 becomes -41.
            retPos.X = ( int )Math.Round( dMoveShowX, 0, MidpointRounding.AwayFromZero );
            retPos.Y = ( int )Math.Round( dMoveShowY, 0, MidpointRounding.AwayFromZero );

            return retPos;
        }

        /// <summary>
        /// サムネイルの描画領域枠の作成
        /// </summary>
        public void SetThumbShowArea()
        {
            string strConsole = "";
            // The reversal flag picks the second, more transparent tint for the rectangle.
            Color areaColor = COLOR_SHOW_AREA;

            if ( m_bDrawReversal == true )
            {
                areaColor = COLOR_SHOW_AREA_REVERSAL;
            }

            // メインのメインの描画領域枠
            Point stMainPos = new Point();
            Point edMainPos = new Point();
            // Corners come back in main-region pixels and are multiplied by the thumbnail scale,
            // e.g. start 40 and end 240 at scale 0.5 give 20 and 120.
            GetShowArea( ref stMainPos, ref edMainPos );

            // サムネイルの描画領域枠を決める
            double dThumbShowX = stMainPos.X * m_dThumbScale;
            double dThumbShowY = stMainPos.Y * m_dThumbScale;

            double dThumbShowW = edMainPos.X * m_dThumbScale;
            double dThumbShowH = edMainPos.Y * m_dThumbScale;

            int iThumbShowXtemp = ( int )Math.Round( dThumbShowX, 0, MidpointRounding.AwayFromZero );
            int iThumbShowYtemp = ( int )Math.Round( dThumbShowY, 0, MidpointRounding.AwayFromZero );

            int iThumbShowWtemp = ( int )Math.Round( dThumbShowW, 0, MidpointRounding.AwayFromZero );
            int iThumbShowHtemp = ( int )Math.Round( dThumbShowH, 0, MidpointRounding.AwayFromZero );

            // 描画領域枠が完全に枠外の時小枠にする
            if ( iThumbShowXtemp == iThumbShowWtemp )
            {
                // When start and end round to the same value the far edge moves out by one, e.g.
                // 20.2 and 20.4 both round to 20, so the end becomes 21 and a one-pixel rectangle
                // is still drawn.
                ++iThumbShowWtemp;
            }
            if ( iThumbShowYtemp == iThumbShowHtemp )
            {
                ++iThumbShowHtemp;
            }

            // These stored corners are what GetMainMsPosToThumb later measures against.
            m_posThumbShowArea[ 0 ].X = iThumbShowXtemp;
            m_posThumbShowArea[ 0 ].Y = iThumbShowYtemp;
            m_posThumbShowArea[ 1 ].X = iThumbShowWtemp;
            m_posThumbShowArea[ 1 ].Y = iThumbShowHtemp;

            // コンソール用文字列
            strConsole += "St X:" + m_posThumbShowArea[ 0 ].X.ToString()
                        + " Y:" + m_posThumbShowArea[ 0 ].Y.ToString()
                        + " Lt X:" + m_posThumbShowArea[ 1 ].X.ToString()
                        + " Y:" + m_posThumbShowArea[ 1 ].Y.ToString();

            strConsole += " TopLeftX: " + TopLeftX.ToString()
                        + " Y: " + TopLeftY.ToString();

            /// サムネイルの描画領域枠の描画
            Bitmap bmpTemp = new Bitmap( m_bmpThumbOriginal );
            // The rectangle is filled on a fresh copy of the unframed thumbnail, so the previous
            // rectangle disappears; the brush color has alpha 150 or 100, letting the picture show
            // through.
            using ( Graphics g = Graphics.FromImage( bmpTemp ) )
            {
                // サムネイルの描画領域枠 描画設定
                Rectangle hRect = new Rectangle( m_posThumbShowArea[ 0 ].X,
                                          m_posThumbShowArea[ 0 ].Y,
                                          m_posThumbShowArea[ 1 ].X - m_posThumbShowArea[ 0 ].X,
                                          m_posThumbShowArea[ 1 ].Y - m_posThumbShowArea[ 0 ].Y );
                SolidBrush hBrush = new SolidBrush( areaColor );
                g.FillRectangle( hBrush, hRect );
                hBrush.Dispose();
                hBrush = null;
            }

            // The old public thumbnail is disposed before the new one is installed, so a bitmap
            // obtained earlier from ThumbBitmap can no longer be used.
            if ( m_bmpThumbPublic != null )
            {
                m_bmpThumbPublic.Dispose();
                m_bmpThumbPublic = null;
            }

            // Ownership of bmpTemp passes to the field; it is not disposed here.
            m_bmpThumbPublic = bmpTemp;
        }

        /// <summary>
        /// 描画開始X座標
        /// </summary>
        /// <returns></returns>
        public int GetShowStartX()
        {
            // Start column of the visible area in main-region pixels, recomputed from the matrix
            // on every call.
            return GetAreaPos( true ).X;
        }

        /// <summary>
        /// 描画開始Y座標
        /// </summary>
        /// <returns></returns>
        public int GetShowStartY()
        {
            return GetAreaPos( true ).Y;
        }

        /// <summary>
        /// 描画X座標・Time座標の計算(メイン)
        /// </summary>
        /// <param name="iMsPosX">MouseDownのショートイベント引数から取得</param>
        /// <param name="iMsPosY">MouseDownのショートイベント引数から取得</param>
        /// <param name="bConsole">コンソール出力する</param>
        /// <returns>描画X座標・Time座標</returns>
        public Point GetActualPositionToMain( int iMsPosX, int iMsPosY, bool bConsole = false )
        {
            string strConsole = "";
            // マウス座標と倍率で座標を算出
            double dActMouseX = iMsPosX / MainScaleWidth;
            double dActMouseY = iMsPosY / MainScaleHeight;

            // 描画始まりのX座標等からMouse座標の座標を算出
            double dActScaleStartX = GetShowStartX();
            // Mouse coordinates are screen pixels within the view; dividing by the scale gives
            // picture pixels, and adding the rounded start of the visible area makes them absolute
            // within the main region.
            double dActScaleStartY = GetShowStartY();

            double dColAct = dActMouseX + dActScaleStartX;
            double dRowAct = dActMouseY + dActScaleStartY;

            // Example: mouse x 50 at scale 2 gives 25; with the view starting at column 40 the sum
            // is 65.0, floored to 65. Flooring keeps a point in the picture pixel it falls on.
            Point retPos = GetActualPosition( dColAct, dRowAct );

            // デバック用コンソール
            if ( bConsole == true )
            {
                strConsole = "[Main] PosX: " + iMsPosX.ToString() + " Y:" + iMsPosY.ToString();
                strConsole += " ActPosX: " + dActMouseX.ToString( "#.#" ) + " Y: " + dActMouseY.ToString( "#.#" );
                strConsole += " StartX: " + dActScaleStartX.ToString( "#.#" ) + " Y: " + dActScaleStartY.ToString( "#.#" );
                strConsole += " ActX: " + dColAct.ToString( "#.#" ) + " Y: " + dRowAct.ToString( "#.#" );
                strConsole += " retX: " + retPos.X.ToString() + " Y: " + retPos.Y.ToString();
            }

            return retPos;
        }

        /// <summary>
        /// 描画X座標・Time座標の計算(サムネイル)
        /// </summary>
        /// <param name="iMsPosX">MouseDownのショートイベント引数から取得</param>
        /// <param name="iMsPosY">MouseDownのショートイベント引数から取得</param>
        /// <param name="bConsole">コンソール出力する</param>
        /// <returns>描画X座標・Time座標</returns>
        public Point GetActualPositionToThumb( int iMsPosX, int iMsPosY, bool bConsole = false )
        {
            string strConsole = "";
            // マウス座標と倍率で座標を算出
            double dActMouseX = iMsPosX / m_dThumbScale;
            // The thumbnail shows the whole main region from 0,0, so dividing by the thumbnail
            // scale alone maps into main-region pixels, e.g. thumbnail x 30 at scale 0.5 gives 60.
            double dActMouseY = iMsPosY / m_dThumbScale;

            // Same flooring as the main view, so both inputs name the same picture pixel for the
            // same spot.
            Point retPos = GetActualPosition( dActMouseX, dActMouseY );

            // デバック用コンソール出力
            if ( bConsole == true )
            {
                strConsole = "[Thumb] PosX: " + iMsPosX.ToString() + " Y: " + iMsPosY.ToString();
                strConsole += " ActPosX: " + dActMouseX.ToString( "#.#" ) + " Y: " + dActMouseY.ToString( "#.#" );
                strConsole += " retX: " + retPos.X.ToString() + " Y: " + retPos.Y.ToString();
            }

            return retPos;
        }

        /// <summary>
        /// 表示先のサイズからメイン画像の表示幅を取得する
        /// </summary>
        /// <param name="iPbxWidth">表示領域のサイズ 幅</param>
        /// <param name="iPbxHeight">表示領域のサイズ 高さ</param>
        /// <param name="retFrom">取得結果の左上の座標</param>
        /// <param name="retTo">取得結果の右下の座標</param>
        public void GetShowAreaToMain( int iPbxWidth, int iPbxHeight, ref PointF retFrom, ref PointF retTo )
        {
            // The top-left is the rounded start corner, while the bottom-right adds the box size
            // unrounded: start 40, box 400 wide and scale 2 give 40 to 240, all in main-region
            // picture pixels.
            Point ptTemp = GetAreaPos( true );
            double dX = ptTemp.X;
            double dY = ptTemp.Y;
            double dW = dX + iPbxWidth / MainScaleWidth;
            double dH = dY + iPbxHeight / MainScaleHeight;

            retFrom = new PointF( ( float )dX, ( float )dY );
            retTo = new PointF( ( float )dW, ( float )dH );

        }

        /// <summary>
        /// 点線パターンを取得する
        /// </summary>
        /// <param name="iPattarn">パターン:0-3 </param>
        /// <returns>Penの点線設定 範囲外はnull</returns>
        private float[] GetDashPattarn( int iPattarn )
        {
            // Returns dash arrays for patterns 0 to 3, built from 1- to 4-unit dashes and 2-unit
            // gaps; any other number yields null.
            float[] fRetPatten = null;
            switch ( iPattarn )
            {
                case 0:
                    fRetPatten = new float[] { 4F, 2F, 4F, 2F };
                    break;
                case 1:
                    fRetPatten = new float[] { 3F, 2F, 4F, 2F, 1F };
                    break;
                case 2:
                    fRetPatten = new float[] { 2F, 2F, 4F, 2F, 2F };
                    break;
                case 3:
                    fRetPatten = new float[] { 1F, 2F, 4F, 2F, 3F };
                    break;
            }
            return fRetPatten;
        }

        /// <summary>
        /// テクスチャー座標の小数点以下の切り捨て
        /// </summary>
        /// <param name="dX">テクスチャー座標X</param>
        /// <param name="dY">テクスチャー座標Y</param>
        /// <returns>整数化したテクスチャー座標</returns>
        private Point GetActualPosition( double dX, double dY )
        {
            // Floor rather than truncation, so positions left of or above the picture go toward
            // minus infinity: -0.5 becomes -1, not 0, and 65.9 becomes 65.
            dX = Math.Floor( dX );
            dY = Math.Floor( dY );

            Point retPos = new Point( ( int )dX, ( int )dY );

            return retPos;
        }

        /// <summary>
        /// サムネイルの座標からメイン画像の座標に変換
        /// </summary>
        /// <param name="pThumbPos">変換元の座標</param>
        /// <param name="iPbxWidth">メインの表示幅</param>
        /// <param name="iPbxHeight">メインの表示高さ</param>
        /// <returns>変換先の座標</returns>
        public Point GetMainMsPosToThumb( Point pThumbPos, int iPbxWidth, int iPbxHeight )
        {
            // Compares the size of the last view rectangle in the thumbnail with the on-screen box
            // to find how many thumbnail pixels one screen pixel spans, averaged over both axes.
            double dIconW = m_posThumbShowArea[ 1 ].X - m_posThumbShowArea[ 0 ].X;
            double dIconH = m_posThumbShowArea[ 1 ].Y - m_posThumbShowArea[ 0 ].Y;

            double dScaleW = dIconW / iPbxWidth;
            double dScaleH = dIconH / iPbxHeight;
            // Example: a rectangle 100 thumbnail pixels wide on a 400-pixel box gives 0.25 on that
            // axis; with the same on the other axis the average is 0.25.
            double dScale = ( dScaleW + dScaleH ) / 2;

            // Positions are measured from the rectangle's top-left, so a thumbnail point 50 pixels
            // right of it maps to 50 / 0.25 = 200, a position inside the view box rather than from
            // the picture origin.
            double dRetX = ( pThumbPos.X - m_posThumbShowArea[ 0 ].X ) / dScale;
            double dRetY = ( pThumbPos.Y - m_posThumbShowArea[ 0 ].Y ) / dScale;
            string msg = "";

            // Rounds half away from zero, unlike the flooring used by GetActualPosition.
            dRetX = Math.Round( dRetX, 0, MidpointRounding.AwayFromZero );
            dRetY = Math.Round( dRetY, 0, MidpointRounding.AwayFromZero );

            Point retPos = new Point( ( int )dRetX, ( int )dRetY );

            // コンソールへの描画
            msg = "Conv X:" + retPos.X.ToString() + " Y:" + retPos.Y.ToString();
            msg += " Pos X:" + pThumbPos.X.ToString() + " Y:" + pThumbPos.Y.ToString();
            msg += " Range X: " + m_posThumbShowArea[ 0 ].X.ToString() + " - " + m_posThumbShowArea[ 1 ].X.ToString();
            msg += " Y: " + m_posThumbShowArea[ 0 ].Y.ToString() + " - " + m_posThumbShowArea[ 1 ].Y.ToString();

            return retPos;
        }

        #endregion

        #region 描画

        /// <summary>
        /// 初期化した時点の図形に戻す
        ///</summary>
        public void DrawReset()
        {
            // Drops every drawing: both layers and the preview are disposed before being rebuilt.
            if ( m_bmpMainLayer1 != null )
            {
                m_bmpMainLayer1.Dispose();
                m_bmpMainLayer1 = null;
            }
            if ( m_bmpMainLayer2 != null )
            {
                m_bmpMainLayer2.Dispose();
                m_bmpMainLayer2 = null;
            }
            if ( m_bmpMainDraw != null )
            {
                m_bmpMainDraw.Dispose();
                m_bmpMainDraw = null;
            }



            // Layer 1 returns to the mask given at construction, or to an empty layer when there
            // was none.
            if ( m_arrDefMask != null )
            {
                m_bmpMainLayer1 = CreateBmpDraw( COLOR_MASK, BackWidth, BackHeight, m_arrDefMask );
            }
            else
            {
                m_bmpMainLayer1 = new Bitmap( BackWidth, BackHeight );
            }

            // レイヤー2操作中はレイヤー2を初期化する
            if ( ( EnableLayer & 2 ) > 0 )
            {
                // Layer 2 comes back only as an empty layer and only with bit 2 of EnableLayer
                // set; otherwise it stays null after the reset.
                m_bmpMainLayer2 = new Bitmap( BackWidth, BackHeight );
            }
        }

        /// <summary>
        /// 図形の描画・消去前イメージの取得
        /// </summary>
        /// <param name="iLayerNo">使用するレイヤー</param>
        /// <param name="bDecision">図形を確定バッファに描画するか true:する false:しない</param>
        /// <returns>使用するレイヤーのイメージ 0は無し、描画領域が無い場合も0で返す</returns>
        public Bitmap DrawArrangement( int iLayerNo, bool bDecision )
        {
            // First half of a two-step draw finished by DrawPostProcess: hands out a bitmap to
            // paint on. Commit mode copies layer 1 or 2, and layer 0 or any other number yields
            // null.
            Bitmap bmpTemp = null;

            // 図形を確定バッファに描画する場合
            if ( bDecision == true )
            {
                switch ( iLayerNo )
                {
                    case 0:
                        break;
                    case 1:
                        bmpTemp = new Bitmap( m_bmpMainLayer1 );
                        break;
                    case 2:
                        bmpTemp = new Bitmap( m_bmpMainLayer2 );
                        break;
                }
            }
            else
            {
                // 一時描画用のビットマップを破棄
                if ( m_bmpMainDraw != null )
                {
                    m_bmpMainDraw.Dispose();
                    m_bmpMainDraw = null;
                }
                // Preview mode drops the current preview and returns a blank transparent back-size
                // bitmap, so each preview shows only the newest shape.
                bmpTemp = new Bitmap( BackWidth, BackHeight );
            }
            return bmpTemp;
        }

        /// <summary>
        /// 図形の描画・消去のポストプロセス
        /// </summary>
        /// <param name="iLayerNo">使用するレイヤー</param>
        /// <param name="bDecision">図形を描画した使用するバッファ 使用するレイヤー1,2がtrue:一時描画がfalse </param>
        /// <param name="bmp">arrangement〜の戻り値</param>
        public void DrawPostProcess( int iLayerNo, bool bDecision, Bitmap bmp )
        {
            // Second half after DrawArrangement: eraser magenta in bmp turns transparent, then a
            // copy of the result replaces layer iLayerNo (commit, which also drops the preview) or
            // becomes the new preview.
            ErrMsg = "";
            ErrTrace = "";

            try
            {
                // bmpに描かれている消しゴムの色を抜く
                bmp.MakeTransparent( COLOR_ERASE );

                // 図形を確定バッファに描画する場合
                if ( bDecision == true )
                {
                    // With a layer number other than 1 or 2 nothing is stored in commit mode, but
                    // the preview is still dropped.
                    if ( iLayerNo == 1 )
                    {
                        m_bmpMainLayer1.Dispose();
                        m_bmpMainLayer1 = new Bitmap( bmp );
                    }
                    else if ( iLayerNo == 2 )
                    {
                        m_bmpMainLayer2.Dispose();
                        m_bmpMainLayer2 = new Bitmap( bmp );
                    }

                    // 一時描画用のビットマップを破棄
                    if ( m_bmpMainDraw != null )
                    {
                        m_bmpMainDraw.Dispose();
                        m_bmpMainDraw = null;
                    }
                }
                else
                {
                    // The preview keeps its own copy, so bmp can be disposed in the finally block
                    // below.
                    m_bmpMainDraw = new Bitmap( bmp );
                }

            }
            catch ( Exception ex )
            {
                ErrMsg = ex.Message;
                ErrTrace = ex.StackTrace;
            }
            finally
            {
                // bmp is disposed here only in preview mode; after a commit the caller still holds
                // it.
                if ( bmp != null )
                {
                    if ( bDecision == false )
                    {
                        bmp.Dispose();
                    }
                    bmp = null;
                }
                GC.Collect();
            }
        }

        /// <summary>
        /// 拡大している場合の十字型点の描画
        /// </summary>
        /// <param name="clr">描画するペン</param>
        /// <param name="pos">描画する座標</param>
        /// <param name="bCross">座標が描画をする場所かどうか trueは線の真ん中をfalseは枠の左上が始点になる</param>
        /// <param name="iLayerNo">使用するレイヤー</param>
        /// <param name="bDecision">図形を確定バッファに描画するか true:する false:しない</param>
        public void DrawCrossPoint( Color clr, Point pos, bool bCross, int iLayerNo, bool bDecision )
        {
            // Draws a small marker at pos with a one-pixel pen, using the same copy, draw,
            // erase-to-transparent and store steps as the other layer methods.
            Bitmap bmpTemp = null;
            Pen hPen = null;
            Point hSt1;
            Point hEd1;
            Point hSt2;
            Point hEd2;

            ErrMsg = "";
            ErrTrace = "";

            try
            {
                // 図形を確定バッファに描画する場合
                if ( bDecision == true )
                {
                    switch ( iLayerNo )
                    {
                        case 0:
                            break;
                        case 1:
                            bmpTemp = new Bitmap( m_bmpMainLayer1 );
                            break;
                        case 2:
                            bmpTemp = new Bitmap( m_bmpMainLayer2 );
                            break;
                    }
                }
                else
                {
                    // 一時描画用のビットマップを破棄
                    if ( m_bmpMainDraw != null )
                    {
                        m_bmpMainDraw.Dispose();
                        m_bmpMainDraw = null;
                    }
                    // A blank back-size bitmap, so the preview holds only this marker.
                    bmpTemp = new Bitmap( BackWidth, BackHeight );
                }

                hPen = new Pen( clr, 1 );
                using ( Graphics gDraw = Graphics.FromImage( bmpTemp ) )
                {
                    if ( bCross == true )
                    {
                        // Plus shape: a vertical and a horizontal line through pos, each reaching
                        // 4 pixels to both sides.
                        hSt1 = new Point( pos.X, pos.Y - 4 );
                        hEd1 = new Point( pos.X, pos.Y + 4 );
                        hSt2 = new Point( pos.X - 4, pos.Y );
                        hEd2 = new Point( pos.X + 4, pos.Y );
                    }
                    else
                    {
                        // X shape: the two diagonals of the square reaching 5 pixels around pos,
                        // corner to corner.
                        hSt1 = new Point( pos.X - 5, pos.Y - 5 );
                        hEd1 = new Point( pos.X + 5, pos.Y + 5 );
                        hSt2 = new Point( pos.X + 5, pos.Y - 5 );
                        hEd2 = new Point( pos.X - 5, pos.Y + 5 );
                    }

                    // 線の描画
                    gDraw.DrawLine( hPen, hSt1, hEd1 );
                    gDraw.DrawLine( hPen, hSt2, hEd2 );
                }

                // bmpTempに描かれている消しゴムの色を抜く
                bmpTemp.MakeTransparent( COLOR_ERASE );

                // 図形を確定バッファに描画する場合
                if ( bDecision == true )
                {
                    // A committed marker replaces the chosen layer with a copy and drops the
                    // preview; a preview marker becomes the whole preview.
                    if ( iLayerNo == 1 )
                    {
                        m_bmpMainLayer1.Dispose();
                        m_bmpMainLayer1 = new Bitmap( bmpTemp );
                    }
                    else if ( iLayerNo == 2 )
                    {
                        m_bmpMainLayer2.Dispose();
                        m_bmpMainLayer2 = new Bitmap( bmpTemp );
                    }

                    // 一時描画用のビットマップを破棄
                    if ( m_bmpMainDraw != null )
                    {
                        m_bmpMainDraw.Dispose();
                        m_bmpMainDraw = null;
                    }
                }
                else
                {
                    m_bmpMainDraw = new Bitmap( bmpTemp );
                }
            }
            catch ( Exception ex )
            {
                ErrMsg = ex.Message;
                ErrTrace = ex.StackTrace;
            }
            finally
            {
                if ( bmpTemp != null )
                {
                    if ( bDecision == false )
                    {
                        bmpTemp.Dispose();
                    }
                    bmpTemp = null;
                }
                GC.Collect();
            }
        }

        /// <summary>
        /// 円の描画
        /// </summary>
        /// <param name="clr">描画するペン</param>
        /// <param name="pos1">開始座標</param>
        /// <param name="pos2">終了座標</param>
        /// <param name="iPenWidth">ペンの幅</param>
        /// <param name="bFill">塗りつぶす</param>
        /// <param name="bmp">描画するビットマップ</param>
        /// <returns>描画したビットマップ</returns>
        public Bitmap DrawCircle( Color clr, Point pos1, Point pos2, int iPenWidth, bool bFill, Bitmap bmp )
        {
            // Draws an ellipse on a copy of bmp inside the box from pos1 to pos2, filled with a
            // brush or outlined with an iPenWidth pen. bmp is disposed in every case, so the
            // caller continues with the returned bitmap, returned even when drawing failed.
            Bitmap bmpTemp = new Bitmap( bmp );
            Pen hPen = null;
            SolidBrush hBrush = null;

            ErrMsg = "";
            ErrTrace = "";

            try
            {
                // 図形の描画
                using ( Graphics gDraw = Graphics.FromImage( bmpTemp ) )
                {
                    // 塗りつぶしの場合
                    if ( bFill == true )
                    {
                        // Width and height are pos2 minus pos1 as given; the corners are not
                        // reordered for the ellipse.
                        hBrush = new SolidBrush( clr );
                        gDraw.FillEllipse( hBrush, pos1.X, pos1.Y, pos2.X - pos1.X, pos2.Y - pos1.Y );
                    }
                    else
                    {
                        double dX = Math.Abs( pos2.X - pos1.X );
                        double dY = Math.Abs( pos2.Y - pos1.Y );

                        int iX = pos1.X;
                        if ( pos1.X > pos2.X )
                        {
                            iX = pos2.X;    // X座標が逆転してたら開始座標を書き換え
                        }

                        int iY = pos1.Y;
                        if ( pos1.Y > pos2.Y )
                        {
                            iY = pos2.Y;    // Y座標が逆転してたら開始座標を書き換え
                        }

                        // The outline pen is iPenWidth pixels wide in picture pixels, and the pen
                        // is disposed in the finally block.
                        hPen = new Pen( clr, iPenWidth );

                        // 実線
                        gDraw.DrawEllipse( hPen, pos1.X, pos1.Y, pos2.X - pos1.X, pos2.Y - pos1.Y );
                    }
                }

            }
            catch ( Exception ex )
            {
                ErrMsg = ex.Message;
                ErrTrace = ex.StackTrace;
            }
            finally
            {
                if ( hPen != null )
                {
                    hPen.Dispose();
                    hPen = null;
                }

                if ( hBrush != null )
                {
                    hBrush.Dispose();
                    hBrush = null;
                }

                // The input bitmap is always disposed, whatever happened above.
                if ( bmp != null )
                {
                    bmp.Dispose();
                    bmp = null;
                }

                GC.Collect();
            }

            return bmpTemp;
        }

        /// <summary>
        /// 円の補完
        /// </summary>
        /// <param name="clr">描画するペン</param>
        /// <param name="pos1">開始座標</param>
        /// <param name="pos2">終了座標</param>
        /// <param name="iPenWidth">ペンの幅</param>
        /// <param name="bFill">塗りつぶす</param>
        /// <param name="bmp">描画するビットマップ</param>
        /// <returns>描画したビットマップ</returns>
        public Bitmap DrawCircle( Color clr, PointF pos1, PointF pos2, int iPenWidth, bool bFill, Bitmap bmp )
        {
            int iX = 0;
            int iY = 0;

            // Rounds each float coordinate to a whole pixel, halves away from zero (2.5 becomes 3,
            // -2.5 becomes -3).
            iX = ( int )Math.Round( pos1.X, 0, MidpointRounding.AwayFromZero );
            iY = ( int )Math.Round( pos1.Y, 0, MidpointRounding.AwayFromZero );
            Point stPt = new Point( iX, iY );

            iX = ( int )Math.Round( pos2.X, 0, MidpointRounding.AwayFromZero );
            iY = ( int )Math.Round( pos2.Y, 0, MidpointRounding.AwayFromZero );

            Point edPt = new Point( iX, iY );

            // The Point overload draws and also disposes bmp.
            return DrawCircle( clr, stPt, edPt, iPenWidth, bFill, bmp );
        }

        /// <summary>
        /// 自由線の描画と結ぶ線の補完
        /// </summary>
        /// <param name="clr">描画する色</param>
        /// <param name="arrPoint">描画する座標配列</param>
        /// <param name="iPenWidth">ペンの幅</param>
        /// <param name="bClose">閉じ図形にする</param>
        /// <param name="bFill">塗りつぶす</param>
        /// <param name="bmp">描画するビットマップ</param>
        /// <returns>描画したビットマップ</returns>
        public Bitmap DrawCurve( Color clr, Point[] arrPoint, int iPenWidth, bool bClose, bool bFill, Bitmap bmp )
        {
            // Draws a cardinal spline through arrPoint on a copy of bmp. bmp is disposed in every
            // case; on failure the copy is disposed too and null is returned, so callers must
            // check for null.
            Bitmap bmpTemp = new Bitmap( bmp );
            SolidBrush hBrush = null;
            Pen hPen = null;
            GraphicsPath gpCurve = null;

            ErrMsg = "";
            ErrTrace = "";

            try
            {
                // 図形の描画
                using ( Graphics gDraw = Graphics.FromImage( bmpTemp ) )
                {
                    // 塗りつぶしの場合
                    if ( bFill == true )
                    {
                        // 閉じ図形
                        if ( bClose == true )
                        {
                            // Filling needs the closed curve as a path so the brush covers the
                            // enclosed area.
                            gpCurve = new GraphicsPath();
                            gpCurve.AddClosedCurve( arrPoint );
                            hBrush = new SolidBrush( clr );
                            gDraw.FillPath( hBrush, gpCurve );
                        }
                        else
                        {
                            // 開き図形
                            hPen = new Pen( clr, iPenWidth );
                            // An open curve has no inside, so in fill mode it falls back to
                            // stroking with the pen.
                            gDraw.DrawCurve( hPen, arrPoint );
                        }
                    }
                    else
                    {
                        // 開き図形の線
                        hPen = new Pen( clr, iPenWidth );

                        // Outline mode draws the spline either closed back to its first point or
                        // open.
                        if ( bClose == true )
                        {
                            // 閉じ図形
                            gDraw.DrawClosedCurve( hPen, arrPoint );
                        }
                        else
                        {
                            // 開き図形
                            gDraw.DrawCurve( hPen, arrPoint );
                        }
                    }
                }

            }
            catch ( Exception ex )
            {
                ErrMsg = ex.Message;
                ErrTrace = ex.StackTrace;

                // On failure the copy is discarded and null is what the caller receives.
                if ( bmpTemp != null )
                {
                    bmpTemp.Dispose();
                    bmpTemp = null;
                }
            }
            finally
            {
                if ( hPen != null )
                {
                    hPen.Dispose();
                    hPen = null;
                }

                if ( hBrush != null )
                {
                    hBrush.Dispose();
                    hBrush = null;
                }

                if ( bmp != null )
                {
                    bmp.Dispose();
                    bmp = null;
                }

                if ( gpCurve != null )
                {
                    gpCurve.Dispose();
                    gpCurve = null;
                }
                GC.Collect();
            }

            return bmpTemp;
        }

        /// <summary>
        /// 領域を指定して補完
        /// </summary>
        /// <param name="clr">描画する色</param>
        /// <param name="arrInner">描画する領域の内側の座標</param>
        /// <param name="arrOuter">描画する領域の外側の座標</param>
        /// <param name="bmp">描画するビットマップ</param>
        /// <returns>描画したビットマップ</returns>
        public Bitmap DrawCurveArea( Color clr, Point[] arrInner, Point[] arrOuter, Bitmap bmp )
        {
            // Fills the area between two closed splines placed in one path; bmp is always disposed
            // and null is returned on failure.
            Bitmap bmpTemp = new Bitmap( bmp );
            SolidBrush hBrush = null;
            GraphicsPath gpCurve = null;

            ErrMsg = "";
            ErrTrace = "";

            try
            {
                // 図形の描画
                using ( Graphics gDraw = Graphics.FromImage( bmpTemp ) )
                {
                    gpCurve = new GraphicsPath();
                    gpCurve.AddClosedCurve( arrInner );
                    // The path uses the default alternate fill, so where the two curves overlap
                    // nothing is painted: an inner curve inside an outer one gives a ring, and
                    // curves that do not overlap are both filled.
                    gpCurve.AddClosedCurve( arrOuter );
                    hBrush = new SolidBrush( clr );
                    gDraw.FillPath( hBrush, gpCurve );
                }

            }
            catch ( Exception ex )
            {
                ErrMsg = ex.Message;
                ErrTrace = ex.StackTrace;

                if ( bmpTemp != null )
                {
                    bmpTemp.Dispose();
                    bmpTemp = null;
                }
            }
            finally
            {
                if ( hBrush != null )
                {
                    hBrush.Dispose();
                    hBrush = null;
                }

                if ( bmp != null )
                {
                    bmp.Dispose();
                    bmp = null;
                }

                if ( gpCurve != null )
                {
                    gpCurve.Dispose();
                    gpCurve = null;
                }
                GC.Collect();
            }

            return bmpTemp;
        }

        /// <summary>
        /// ドットの描画
        /// </summary>
        /// <param name="clr">描画する色</param>
        /// <param name="posArr">描画する座標</param>
        /// <param name="bmp">描画するビットマップ</param>
        /// <returns>描画したビットマップ</returns>
        public Bitmap DrawDot( Color clr, Point[] posArr, Bitmap bmp )
        {
            // Sets single pixels on a copy of bmp; points outside the back image are skipped
            // without error. bmp is always disposed and null is returned if anything throws.
            Bitmap bmpTemp = new Bitmap( bmp );
            ErrMsg = "";
            ErrTrace = "";

            try
            {
                for ( int iIndex = 0; iIndex < posArr.Length; ++iIndex )
                {
                    // The bounds are BackWidth and BackHeight, so bmp is expected to be back-image
                    // sized; a smaller bitmap makes SetPixel throw and the method return null.
                    if ( posArr[ iIndex ].X >= 0
                        && posArr[ iIndex ].Y >= 0
                        && posArr[ iIndex ].X < BackWidth
                        && posArr[ iIndex ].Y < BackHeight )
                    {
                        bmpTemp.SetPixel( posArr[ iIndex ].X, posArr[ iIndex ].Y, clr );
                    }
                }
            }
            catch ( Exception ex )
            {
                ErrMsg = ex.Message;
                ErrTrace = ex.StackTrace;

                if ( bmpTemp != null )
                {
                    bmpTemp.Dispose();
                    bmpTemp = null;
                }
            }
            finally
            {
                if ( bmp != null )
                {
                    bmp.Dispose();
                    bmp = null;
                }

                GC.Collect();
            }

            return bmpTemp;
        }

        /// <summary>
        /// 点の描画
        /// </summary>
        /// <param name="clr">描画する色 消しゴムの場合は透過色に置き換わる</param>
        /// <param name="posArr">描画する座標配列 連結して描画する</param>
        /// <param name="iLayerNo">描画先のビットマップ番号</param>
        /// <param name="bDecision">描画先のビットマップ bmpMainDrawの使用の可否</param>
        /// <param name="bErase">消しゴムの場合はtrue</param>
        public void DrawPoint( Color clr, Point[] posArr, int iLayerNo, bool bDecision, bool bErase )
        {
            // Draws a connected polyline through posArr, or one pixel for a single point, onto
            // layer 1 or 2 (commit) or a fresh preview; an empty array draws nothing but the store
            // step still runs.
            Bitmap bmpTemp = null;
            Color ptClr = Color.Empty;

            ErrMsg = "";
            ErrTrace = "";

            try
            {
                // 図形を確定バッファに描画する場合
                if ( bDecision == true )
                {
                    switch ( iLayerNo )
                    {
                        case 0:
                            break;
                        case 1:
                            bmpTemp = new Bitmap( m_bmpMainLayer1 );
                            break;
                        case 2:
                            bmpTemp = new Bitmap( m_bmpMainLayer2 );
                            break;
                    }
                }
                else
                {
                    // 一時描画用のビットマップを破棄
                    if ( m_bmpMainDraw != null )
                    {
                        m_bmpMainDraw.Dispose();
                        m_bmpMainDraw = null;
                    }
                    // A blank back-size bitmap, so the preview holds only this stroke.
                    bmpTemp = new Bitmap( BackWidth, BackHeight );
                }

                // 消しゴムの場合
                if ( bErase == true )
                {
                    // The eraser paints magenta, which MakeTransparent below turns into
                    // transparent pixels, so erasing on a layer copy clears those pixels. A
                    // committed stroke uses clr as given, a preview stroke the same color with
                    // alpha 250.
                    ptClr = COLOR_ERASE;
                }
                else
                {
                    // 確定の場合
                    if ( bDecision == true )
                    {
                        ptClr = clr;
                    }
                    else
                    {
                        // 一時描画の場合
                        ptClr = Color.FromArgb( 250, clr );
                    }
                }


                // 図形の描画
                if ( posArr.Length > 1 )
                {
                    // Each consecutive pair of points is joined by a one-pixel line, so the stroke
                    // has no gaps between sampled points.
                    using ( Graphics gDraw = Graphics.FromImage( bmpTemp ) )
                    {
                        Pen hPen = new Pen( ptClr, 1 );
                        for ( int iIndex = 0; iIndex < posArr.Length - 1; ++iIndex )
                        {
                            gDraw.DrawLine( hPen, posArr[ iIndex ], posArr[ iIndex + 1 ] );
                        }
                        hPen.Dispose();
                        hPen = null;
                    }
                }
                else if ( posArr.Length == 1 )
                {
                    // A single point outside the bitmap makes SetPixel throw; the catch then
                    // leaves both layers unchanged and reports through ErrMsg.
                    bmpTemp.SetPixel( posArr[ 0 ].X, posArr[ 0 ].Y, ptClr );
                }

                // bmpTempに描かれている消しゴムの色を抜く
                bmpTemp.MakeTransparent( COLOR_ERASE );

                // 図形を確定バッファに描画する場合
                if ( bDecision == true )
                {
                    // Committing replaces the layer with its own copy of the stroke and drops the
                    // preview; in preview mode the copy becomes the preview.
                    if ( iLayerNo == 1 )
                    {
                        m_bmpMainLayer1.Dispose();
                        m_bmpMainLayer1 = new Bitmap( bmpTemp );
                    }
                    else if ( iLayerNo == 2 )
                    {
                        m_bmpMainLayer2.Dispose();
                        m_bmpMainLayer2 = new Bitmap( bmpTemp );
                    }

                    // 一時描画用のビットマップを破棄
                    if ( m_bmpMainDraw != null )
                    {
                        m_bmpMainDraw.Dispose();
                        m_bmpMainDraw = null;
                    }
                }
                else
                {
                    m_bmpMainDraw = new Bitmap( bmpTemp );
                }
            }
            catch ( Exception ex )
            {
                ErrMsg = ex.Message;
                ErrTrace = ex.StackTrace;
            }
            finally
            {
                // bmpTemp is disposed here only in preview mode.
                if ( bmpTemp != null )
                {
                    if ( bDecision == false )
                    {
                        bmpTemp.Dispose();
                    }
                    bmpTemp = null;
                }

                GC.Collect();
            }
        }

        /// <summary>
        /// 点の描画
        /// </summary>
        /// <param name="clr">描画する色 消しゴムの場合は透過色に置き換わる</param>
        /// <param name="posArr">描画する座標配列 連結して描画する</param>
        /// <param name="bDecision">確定描画の場合はtrue falseの場合は元のビットマップを破棄する</param>
        /// <param name="bErase">消しゴムの場合はtrue</param>
        /// <param name="bmp">描画するビットマップ</param>
        /// <returns>描画したビットマップ</returns>
        public Bitmap DrawPoint( Color clr, Point[] posArr, bool bDecision, bool bErase, Bitmap bmp )
        {
            // Same stroke as the layer overload but on a copy of bmp; MakeTransparent is not
            // applied, so eraser strokes stay magenta in the returned bitmap until DrawPostProcess
            // converts them.
            Bitmap bmpTemp = new Bitmap( bmp );
            Color ptClr = Color.Empty;

            ErrMsg = "";
            ErrTrace = "";

            try
            {
                // 消しゴムの場合
                if ( bErase == true )
                {
                    ptClr = COLOR_ERASE;
                }
                else
                {
                    // 確定の場合
                    if ( bDecision == true )
                    {
                        ptClr = clr;
                    }
                    else
                    {
                        // 一時描画の場合
                        ptClr = Color.FromArgb( 250, clr );
                    }
                }


                // 図形の描画
                if ( posArr.Length > 1 )
                {
                    using ( Graphics gDraw = Graphics.FromImage( bmpTemp ) )
                    {
                        Pen hPen = new Pen( ptClr, 1 );
                        for ( int iIndex = 0; iIndex < posArr.Length - 1; ++iIndex )
                        {
                            gDraw.DrawLine( hPen, posArr[ iIndex ], posArr[ iIndex + 1 ] );
                        }
                        hPen.Dispose();
                        hPen = null;
                    }
                }
                else if ( posArr.Length == 1 )
                {
                    bmpTemp.SetPixel( posArr[ 0 ].X, posArr[ 0 ].Y, ptClr );
                }
            }
            catch ( Exception ex )
            {
                ErrMsg = ex.Message;
                ErrTrace = ex.StackTrace;
            }
            finally
            {
                // bmp is disposed only when bDecision is false; in commit mode the caller still
                // holds it.
                if ( bmp != null )
                {
                    if ( bDecision == false )
                    {
                        bmp.Dispose();
                    }
                    bmp = null;
                }

                GC.Collect();
            }

            return bmpTemp;
        }

        /// <summary>
        /// ラインの描画
        /// </summary>
        /// <param name="clr">描画するペン</param>
        /// <param name="pos1">開始座標</param>
        /// <param name="pos2">終了座標</param>
        /// <param name="iLayerNo">使用するレイヤー</param>
        /// <param name="bDecision">図形を確定バッファに描画するか true:する false:しない</param>
        /// <param name="bErase">消しゴムの場合はtrue</param>
        public void DrawLine( Color clr, Point pos1, Point pos2, int iLayerNo, bool bDecision, bool bErase )
        {
            // Draws one line from pos1 to pos2 with a one-pixel pen, or a single pixel when the
            // points are equal, then stores it as layer or preview like DrawPoint.
            Pen hPen = null;
            Bitmap bmpTemp = null;
            Color ptClr = Color.Empty;

            ErrMsg = "";
            ErrTrace = "";

            try
            {
                // 図形を確定バッファに描画する場合
                if ( bDecision == true )
                {
                    // In commit mode layer 0 leaves bmpTemp null, so the drawing below throws and
                    // the outcome shows only in ErrMsg and ErrTrace.
                    switch ( iLayerNo )
                    {
                        case 0:
                            break;
                        case 1:
                            bmpTemp = new Bitmap( m_bmpMainLayer1 );
                            break;
                        case 2:
                            bmpTemp = new Bitmap( m_bmpMainLayer2 );
                            break;
                    }
                }
                else
                {
                    // 一時描画用のビットマップを破棄
                    if ( m_bmpMainDraw != null )
                    {
                        m_bmpMainDraw.Dispose();
                        m_bmpMainDraw = null;
                    }
                    bmpTemp = new Bitmap( BackWidth, BackHeight );
                }

                // 消しゴムの場合
                if ( bErase == true )
                {
                    ptClr = COLOR_ERASE;
                }
                else
                {
                    // 確定の場合
                    if ( bDecision == true )
                    {
                        ptClr = clr;
                    }
                    else
                    {
                        // 一時描画の場合
                        ptClr = Color.FromArgb( 250, clr );
                    }
                }




                // 図形の描画
                if ( pos1.Equals( pos2 ) == false )
                {
                    // The line is always one pixel wide, whatever the zoom.
                    hPen = new Pen( ptClr, 1 );

                    using ( Graphics gDraw = Graphics.FromImage( bmpTemp ) )
                    {
                        gDraw.DrawLine( hPen, pos1, pos2 );
                    }
                }
                else
                {
                    // Equal points set just that pixel; a point outside the bitmap throws and ends
                    // in ErrMsg.
                    bmpTemp.SetPixel( pos1.X, pos1.Y, ptClr );
                }

                // bmpTempに描かれている消しゴムの色を抜く
                bmpTemp.MakeTransparent( COLOR_ERASE );

                // 図形を確定バッファに描画する場合
                if ( bDecision == true )
                {
                    if ( iLayerNo == 1 )
                    {
                        m_bmpMainLayer1.Dispose();
                        m_bmpMainLayer1 = new Bitmap( bmpTemp );
                    }
                    else if ( iLayerNo == 2 )
                    {
                        m_bmpMainLayer2.Dispose();
                        m_bmpMainLayer2 = new Bitmap( bmpTemp );
                    }

                    // 一時描画用のビットマップを破棄
                    if ( m_bmpMainDraw != null )
                    {
                        m_bmpMainDraw.Dispose();
                        m_bmpMainDraw = null;
                    }
                }
                else
                {
                    m_bmpMainDraw = new Bitmap( bmpTemp );
                }

            }
            catch ( Exception ex )
            {
                ErrMsg = ex.Message;
                ErrTrace = ex.StackTrace;
            }
            finally
            {
                if ( hPen != null )
                {
                    hPen.Dispose();
                    hPen = null;
                }

                if ( bmpTemp != null )
                {
                    if ( bDecision == false )
                    {
                        bmpTemp.Dispose();
                    }
                    bmpTemp = null;
                }
                GC.Collect();
            }
        }

        /// <summary>
        /// ラインの描画
        /// </summary>
        /// <param name="clr">描画する色</param>
        /// <param name="pos1">開始座標</param>
        /// <param name="pos2">終了座標</param>
        /// <param name="bDecision">図形を確定バッファに描画するか true:する false:しない</param>
        /// <param name="bErase">消しゴムの場合はtrue</param>
        /// <param name="bmp">描画するビットマップ</param>
        /// <returns>描画したビットマップ</returns>
        public Bitmap DrawLine( Color clr, Point pos1, Point pos2, bool bDecision, bool bErase, Bitmap bmp )
        {
            // Bitmap-returning line: draws on a copy of bmp, keeps eraser magenta as is, and
            // disposes bmp only in preview mode.
            Pen hPen = null;
            Bitmap bmpTemp = new Bitmap( bmp );
            Color ptClr = Color.Empty;

            ErrMsg = "";
            ErrTrace = "";

            try
            {
                // 消しゴムの場合
                if ( bErase == true )
                {
                    ptClr = COLOR_ERASE;
                }
                else
                {
                    // 確定の場合
                    if ( bDecision == true )
                    {
                        ptClr = clr;
                    }
                    else
                    {
                        // 一時描画の場合
                        ptClr = Color.FromArgb( 250, clr );
                    }
                }

                // 図形の描画
                if ( pos1.Equals( pos2 ) == false )
                {
                    hPen = new Pen( ptClr, 1 );

                    using ( Graphics gDraw = Graphics.FromImage( bmpTemp ) )
                    {
                        gDraw.DrawLine( hPen, pos1, pos2 );
                    }
                }
                else
                {
                    bmpTemp.SetPixel( pos1.X, pos1.Y, ptClr );
                }
            }
            catch ( Exception ex )
            {
                ErrMsg = ex.Message;
                ErrTrace = ex.StackTrace;
            }
            finally
            {
                if ( hPen != null )
                {
                    hPen.Dispose();
                    hPen = null;
                }

                // In commit mode bmp is left for the caller.
                if ( bmp != null )
                {
                    if ( bDecision == false )
                    {
                        bmp.Dispose();
                    }
                    bmp = null;
                }

                GC.Collect();
            }

            return bmpTemp;
        }

        /// <summary>
        /// 円枠の描画
        /// </summary>
        /// <param name="clr">塗りつぶし色</param>
        /// <param name="fScale">拡大率</param>
        /// <param name="pos1">開始座標</param>
        /// <param name="pos2">終了座標</param>
        /// <param name="iPenWidth">ペンの太さ</param>
        /// <param name="bReversal">塗りつぶし領域反転</param>
        /// <param name="iPattarn">点線パターン</param>
        /// <param name="iLayerNo">使用するレイヤー</param>
        /// <param name="bDecision">図形を確定バッファに描画するか true:する false:しない</param>
        /// <param name="bErase">消しゴムの場合はtrue</param>
        public void DrawCircleFrame( Color clr, float fScale, Point pos1, Point pos2, int iPenWidth, bool bReversal, int iPattarn, int iLayerNo, bool bDecision, bool bErase )
        {
            // Draws a filled ellipse spanning pos1 to pos2 onto layer 1 or 2 or the preview; with
            // bReversal everything outside the ellipse is filled instead. Preview mode adds the
            // bounding box and, below scale 10, four corner handles.
            Bitmap bmpTemp = null;
            Pen hPen = null;
            SolidBrush hBrush = null;
            GraphicsPath gpArea = null;
            Color ptClr = Color.Empty;

            ErrMsg = "";
            ErrTrace = "";

            try
            {
                // 図形を確定バッファに描画する場合
                if ( bDecision == true )
                {
                    switch ( iLayerNo )
                    {
                        case 0:
                            break;
                        case 1:
                            bmpTemp = new Bitmap( m_bmpMainLayer1 );
                            break;
                        case 2:
                            bmpTemp = new Bitmap( m_bmpMainLayer2 );
                            break;
                    }
                }
                else
                {
                    // 一時描画用のビットマップを破棄
                    if ( m_bmpMainDraw != null )
                    {
                        m_bmpMainDraw.Dispose();
                        m_bmpMainDraw = null;
                    }
                    bmpTemp = new Bitmap( BackWidth, BackHeight );
                }

                // 消しゴムの場合
                if ( bErase == true )
                {
                    ptClr = COLOR_ERASE;
                }
                else
                {
                    ptClr = clr;
                }

                // 図形の描画
                if ( pos1 != pos2 )
                {
                    // Equal corners draw nothing, but the erase and store steps below still run.
                    using ( Graphics gDraw = Graphics.FromImage( bmpTemp ) )
                    {
                        // 反転している枠の場合は逆反転した図形を追加
                        gpArea = new GraphicsPath();
                        hBrush = new SolidBrush( ptClr );

                        /// 巨大な色を付けた四角の中に穴あきの図形が出来る為逆反転した図形を上書きして戻す
                        if ( bReversal == true )
                        {
                            // The full-bitmap rectangle and the ellipse share one path with the
                            // default alternate fill mode, so the ellipse becomes a hole and only
                            // the area outside it is painted.
                            Rectangle recReversal = new Rectangle( 0, 0, bmpTemp.Width, bmpTemp.Height );
                            gpArea.AddRectangle( recReversal );
                        }

                        // 図形をレイヤーに描画
                        gpArea.AddEllipse( pos1.X, pos1.Y, pos2.X - pos1.X, pos2.Y - pos1.Y );
                        // One FillPath paints the whole shape, normal or reversed, in a single
                        // pass.
                        gDraw.FillPath( hBrush, gpArea );

                        // 確定描画の場合は実線の枠
                        if ( bDecision == true )
                        {
                            // A committed ellipse gets a one-pixel outline in the fill color along
                            // its edge.
                            hPen = new Pen( ptClr, 1 );
                            // 実線
                            gDraw.DrawEllipse( hPen, pos1.X, pos1.Y, pos2.X - pos1.X, pos2.Y - pos1.Y );
                        }
                        else
                        {
                            // 一時描画に枠だけ表示する場合は枠を描く
                            double dX = Math.Abs( pos2.X - pos1.X );
                            double dY = Math.Abs( pos2.Y - pos1.Y );

                            int iX = pos1.X;
                            if ( pos1.X > pos2.X )
                            {
                                iX = pos2.X;    // X座標が逆転してたら開始座標を書き換え
                            }

                            int iY = pos1.Y;
                            if ( pos1.Y > pos2.Y )
                            {
                                iY = pos2.Y;    // Y座標が逆転してたら開始座標を書き換え
                            }

                            // グラフと描画部のペンが違うので枠を描画
                            hPen = new Pen( Color.FromArgb( 250, ptClr ), 1 );
                            // The preview outline uses alpha 250, so it differs from the fill
                            // color by alpha only.
                            gDraw.DrawEllipse( hPen, pos1.X, pos1.Y, pos2.X - pos1.X, pos2.Y - pos1.Y );

                            // 後片付け
                            hPen.Dispose();
                            hPen = null;

                            // 枠の描画
                            hPen = new Pen( COLOR_FRAME, 1 );
                            // The box uses the sorted corner and absolute size, so it lands
                            // correctly even when pos2 is left of or above pos1.
                            gDraw.DrawRectangle( hPen, iX, iY, ( int )dX, ( int )dY );

                            // 分割枠の描画
                            if ( fScale < 10F )
                            {
                                // Four small squares centered on the box corners, sized from the
                                // scale by GetSubFrameCoodinate and drawn with the frame pen.
                                int iFrameX = 0;
                                int iFrameY = 0;
                                int iFrameW = 0;
                                int iFrameH = 0;

                                // 左上
                                GetSubFrameCoodinate( iX, iY, fScale, ref iFrameX, ref iFrameY, ref iFrameW, ref iFrameH );
                                gDraw.DrawRectangle( hPen, iFrameX, iFrameY, iFrameW, iFrameH );

                                // 左下
                                GetSubFrameCoodinate( iX, iY + ( int )dY, fScale, ref iFrameX, ref iFrameY, ref iFrameW, ref iFrameH );
                                gDraw.DrawRectangle( hPen, iFrameX, iFrameY, iFrameW, iFrameH );

                                // 右上
                                GetSubFrameCoodinate( iX + ( int )dX, iY, fScale, ref iFrameX, ref iFrameY, ref iFrameW, ref iFrameH );
                                gDraw.DrawRectangle( hPen, iFrameX, iFrameY, iFrameW, iFrameH );

                                // 右下
                                GetSubFrameCoodinate( iX + ( int )dX, iY + ( int )dY, fScale, ref iFrameX, ref iFrameY, ref iFrameW, ref iFrameH );
                                gDraw.DrawRectangle( hPen, iFrameX, iFrameY, iFrameW, iFrameH );
                            }
                        }
                    }
                }

                // bmpTempに描かれている消しゴムの色を抜く
                bmpTemp.MakeTransparent( COLOR_ERASE );

                // 図形を確定バッファに描画する場合
                if ( bDecision == true )
                {
                    if ( iLayerNo == 1 )
                    {
                        m_bmpMainLayer1.Dispose();
                        m_bmpMainLayer1 = new Bitmap( bmpTemp );
                    }
                    else if ( iLayerNo == 2 )
                    {
                        m_bmpMainLayer2.Dispose();
                        m_bmpMainLayer2 = new Bitmap( bmpTemp );
                    }

                    // 一時描画用のビットマップを破棄
                    if ( m_bmpMainDraw != null )
                    {
                        m_bmpMainDraw.Dispose();
                        m_bmpMainDraw = null;
                    }
                }
                else
                {
                    m_bmpMainDraw = new Bitmap( bmpTemp );
                }
            }
            catch ( Exception ex )
            {
                ErrMsg = ex.Message;
                ErrTrace = ex.StackTrace;
            }
            finally
            {
                if ( hPen != null )
                {
                    hPen.Dispose();
                    hPen = null;
                }

                if ( hBrush != null )
                {
                    hBrush.Dispose();
                    hBrush = null;
                }

                // bmpTemp is disposed in both modes, which works because the layer or preview
                // received its own copy.
                if ( bmpTemp != null )
                {
                    bmpTemp.Dispose();
                    bmpTemp = null;
                }

                if ( gpArea != null )
                {
                    gpArea.Dispose();
                    gpArea = null;
                }
                GC.Collect();
            }
        }

        /// <summary>
        /// 円枠の描画
        /// </summary>
        /// <param name="clr">塗りつぶし色</param>
        /// <param name="fScale">拡大率</param>
        /// <param name="pos1">開始座標</param>
        /// <param name="pos2">終了座標</param>
        /// <param name="bReversal">塗りつぶし領域反転</param>
        /// <param name="iPattarn">点線パターン</param>
        /// <param name="bDecision">図形を確定バッファに描画するか true:する false:しない</param>
        /// <param name="bErase">消しゴムの場合はtrue</param>
        /// <param name="bmp">描画するビットマップ</param>
        /// <returns>描画したビットマップ</returns>
        public Bitmap DrawCircleFrame( Color clr, float fScale, Point pos1, Point pos2, bool bReversal, int iPattarn, bool bDecision, bool bErase, Bitmap bmp )
        {
            // Bitmap-returning ellipse: same fill and reversal rules on a copy of bmp, but the
            // preview box pen scales with zoom and handles appear below LIMIT_SUB_FLAME (20). bmp
            // is always disposed and eraser magenta is left in place.
            Bitmap bmpTemp = new Bitmap( bmp );
            Pen hPen = null;
            float iPenWidth = 2f;
            SolidBrush hBrush = null;
            GraphicsPath gpArea = null;
            Color ptClr = Color.Empty;

            ErrMsg = "";
            ErrTrace = "";

            try
            {
                // 消しゴムの場合
                if ( bErase == true )
                {
                    ptClr = COLOR_ERASE;
                }
                else
                {
                    ptClr = clr;
                }

                // 図形の描画
                if ( pos1 != pos2 )
                {
                    using ( Graphics gDraw = Graphics.FromImage( bmpTemp ) )
                    {
                        // 反転している枠の場合は逆反転した図形を追加
                        gpArea = new GraphicsPath();
                        hBrush = new SolidBrush( ptClr );
                        // Pen width 2 divided by the zoom keeps the frame about 2 screen pixels
                        // wide: scale 0.5 gives 4, scale 1 gives 2, scale 4 gives 0.5, raised to
                        // the 1-pixel floor.
                        float fFrameWidth = iPenWidth / fScale;
                        if ( fFrameWidth < 1f )
                        {
                            fFrameWidth = 1f;
                        }

                        /// 巨大な色を付けた四角の中に穴あきの図形が出来る為逆反転した図形を上書きして戻す
                        if ( bReversal == true )
                        {
                            // As in the layer version, rectangle plus ellipse under alternate
                            // filling paints only outside the ellipse.
                            Rectangle recReversal = new Rectangle( 0, 0, bmpTemp.Width, bmpTemp.Height );
                            gpArea.AddRectangle( recReversal );
                        }

                        // 図形をレイヤーに描画
                        gpArea.AddEllipse( pos1.X, pos1.Y, pos2.X - pos1.X, pos2.Y - pos1.Y );
                        gDraw.FillPath( hBrush, gpArea );

                        // 確定描画の場合は実線の枠
                        if ( bDecision == true )
                        {
                            // ペンの色の濃さは255値を使って枠の太さは1
                            hPen = new Pen( ptClr, 1 );
                            // 実線
                            gDraw.DrawEllipse( hPen, pos1.X, pos1.Y, pos2.X - pos1.X, pos2.Y - pos1.Y );
                        }
                        else
                        {
                            // 一時描画に枠だけ表示する場合は枠を描く
                            double dX = Math.Abs( pos2.X - pos1.X );
                            double dY = Math.Abs( pos2.Y - pos1.Y );

                            int iX = pos1.X;
                            if ( pos1.X > pos2.X )
                            {
                                iX = pos2.X;    // X座標が逆転してたら開始座標を書き換え
                            }

                            int iY = pos1.Y;
                            if ( pos1.Y > pos2.Y )
                            {
                                iY = pos2.Y;    // Y座標が逆転してたら開始座標を書き換え
                            }

                            // グラフと描画部のペンが違うので枠を描画
                            hPen = new Pen( Color.FromArgb( 250, ptClr ), 1 );
                            gDraw.DrawEllipse( hPen, pos1.X, pos1.Y, pos2.X - pos1.X, pos2.Y - pos1.Y );

                            // 後片付け
                            hPen.Dispose();
                            hPen = null;

                            // 外枠の描画
                            hPen = new Pen( COLOR_FRAME, fFrameWidth );
                            // The handles below reuse this frame pen, so they share its
                            // zoom-adjusted width.
                            gDraw.DrawRectangle( hPen, iX, iY, ( int )dX, ( int )dY );

                            // 分割枠の描画
                            if ( fScale < LIMIT_SUB_FLAME )
                            {
                                int iFrameX = 0;
                                int iFrameY = 0;
                                int iFrameW = 0;
                                int iFrameH = 0;

                                // 左上
                                GetSubFrameCoodinate( iX, iY, fScale, ref iFrameX, ref iFrameY, ref iFrameW, ref iFrameH );
                                gDraw.DrawRectangle( hPen, iFrameX, iFrameY, iFrameW, iFrameH );

                                // 左下
                                GetSubFrameCoodinate( iX, iY + ( int )dY, fScale, ref iFrameX, ref iFrameY, ref iFrameW, ref iFrameH );
                                gDraw.DrawRectangle( hPen, iFrameX, iFrameY, iFrameW, iFrameH );

                                // 右上
                                GetSubFrameCoodinate( iX + ( int )dX, iY, fScale, ref iFrameX, ref iFrameY, ref iFrameW, ref iFrameH );
                                gDraw.DrawRectangle( hPen, iFrameX, iFrameY, iFrameW, iFrameH );

                                // 右下
                                GetSubFrameCoodinate( iX + ( int )dX, iY + ( int )dY, fScale, ref iFrameX, ref iFrameY, ref iFrameW, ref iFrameH );
                                gDraw.DrawRectangle( hPen, iFrameX, iFrameY, iFrameW, iFrameH );
                            }
                        }
                    }
                }
            }
            catch ( Exception ex )
            {
                ErrMsg = ex.Message;
                ErrTrace = ex.StackTrace;
            }
            finally
            {
                if ( hPen != null )
                {
                    hPen.Dispose();
                    hPen = null;
                }

                if ( hBrush != null )
                {
                    hBrush.Dispose();
                    hBrush = null;
                }

                // The input bitmap is disposed in every mode; only the returned copy remains.
                if ( bmp != null )
                {
                    bmp.Dispose();
                    bmp = null;
                }

                if ( gpArea != null )
                {
                    gpArea.Dispose();
                    gpArea = null;
                }

                GC.Collect();
            }

            return bmpTemp;
        }

        /// <summary>
        /// 　Ｘ座標・Ｙ座標・幅・高さを分割枠を考慮した座標に変換
        /// </summary>
        /// <param name="iCenterX">中央座標X</param>
        /// <param name="iCenterY">中央座標Y</param>
        /// <param name="fScale">拡大率</param>
        /// <param name="retTopLeftX">結果の左上 座標X</param>
        /// <param name="retTopLeftY">結果の左上 座標Y</param>
        /// <param name="retWidth">結果の幅</param>
        /// <param name="retHeight">結果の高さ</param>
        private void GetSubFrameCoodinate( int iCenterX, int iCenterY, float fScale, ref int retTopLeftX, ref int retTopLeftY, ref int retWidth, ref int retHeight )
        {
            // 拡大率は(86)拡大すると0.86になるので分割枠も小さくなるので避ける
            float fRatio = PIXEL_FRAME_CENTER / fScale;
            // Half the handle size is 10 divided by the zoom, rounded half away from zero and at
            // least 1: scale 1 gives 10, scale 4 gives 2.5 then 3 (a 6-pixel square), scale 25
            // gives 0.4 then 0, raised to 1.
            int iFrameCenter = ( int )Math.Round( fRatio, 0, MidpointRounding.AwayFromZero );
            if ( iFrameCenter < 1 )
            {
                iFrameCenter = 1;
            }

            // The square is centered on the given corner; width and height stay twice the half
            // size.
            retTopLeftX = iCenterX - iFrameCenter;
            retTopLeftY = iCenterY - iFrameCenter;
            retWidth = iFrameCenter * 2;
            retHeight = iFrameCenter * 2;

            // Only the top-left is clamped, so a handle near the left or top edge shifts inward
            // while one near the right or bottom edge keeps its place and may reach past the
            // bitmap.
            retTopLeftX = CheckFrameCoodinate( retTopLeftX, true );
            retTopLeftY = CheckFrameCoodinate( retTopLeftY, false );
        }

        /// <summary>
        /// 　Ｘ座標・Ｙ座標を画面内に収める ※[GetSubFrameCoodinate]専用
        /// </summary>
        /// <param name="iPosition">チェックする座標</param>
        /// <param name="bHorizontal">XならTrue Yならfalse</param>
        /// <returns>調整後の座標</returns>
        private int CheckFrameCoodinate( int iPosition, bool bHorizontal )
        {
            // Clamps to 0 through BackWidth-1 or BackHeight-1, e.g. -3 becomes 0 and 120 in a
            // 100-wide back image becomes 99.
            int iRetPos = iPosition;
            if ( iRetPos < 0 )
            {
                iRetPos = 0;
            }

            // 描画先の終了座標とチェック
            if ( bHorizontal == true )
            {
                if ( iRetPos > BackWidth - 1 )
                {
                    // 横幅を超えてたら
                    iRetPos = BackWidth - 1;
                }
            }
            else
            {
                if ( iRetPos > BackHeight - 1 )
                {
                    // 高さを超えてたら
                    iRetPos = BackHeight - 1;
                }
            }

            return iRetPos;
        }

        /// <summary>
        /// 四角枠の描画
        /// </summary>
        /// <param name="clr">塗りつぶし色</param>
        /// <param name="fScale">拡大縮小率</param>
        /// <param name="pos1">開始座標</param>
        /// <param name="pos2">終了座標</param>
        /// <param name="bReversal">塗りつぶし領域反転</param>
        /// <param name="iPattarn">点線パターン</param>
        /// <param name="bDecision">図形を確定バッファに描画するか true:する false:しない</param>
        /// <param name="bErase">消しゴムの場合はtrue</param>
        /// <param name="bmp">描画するビットマップ</param>
        /// <returns>描画したビットマップ</returns>
        public Bitmap DrawSquare( Color clr, float fScale, Point pos1, Point pos2, bool bReversal, int iPattarn, bool bDecision, bool bErase, Bitmap bmp )
        {
            // Draws a rectangle spanning pos1 and pos2 on a copy of bmp, filled and outlined, or
            // with bReversal filled everywhere outside it; preview mode adds corner handles below
            // LIMIT_SUB_FLAME. bmp is always disposed.
            Bitmap bmpTemp = new Bitmap( bmp );
            Pen hPen = null;
            float iPenWidth = 2f;
            SolidBrush hBrush = null;
            GraphicsPath gpArea = null;
            Color ptClr = Color.Empty;

            ErrMsg = "";
            ErrTrace = "";

            try
            {
                // 消しゴムの場合
                if ( bErase == true )
                {
                    ptClr = COLOR_ERASE;
                }
                else
                {
                    ptClr = clr;
                }

                // 図形の描画
                if ( pos1.Equals( pos2 ) == false )
                {
                    // 縦横の距離を図形を描ける位置に変更
                    double dX = Math.Abs( pos2.X - pos1.X );
                    // Corners are sorted so the rectangle has positive size in any drag direction,
                    // e.g. pos1 (50,40) and pos2 (10,20) give x 10, y 20, width 40, height 20.
                    double dY = Math.Abs( pos2.Y - pos1.Y );

                    int iX = pos1.X;
                    if ( pos1.X > pos2.X )
                    {
                        iX = pos2.X;    // X座標が逆転してたら開始座標を書き換え
                    }

                    int iY = pos1.Y;
                    if ( pos1.Y > pos2.Y )
                    {
                        iY = pos2.Y;    // Y座標が逆転してたら開始座標を書き換え
                    }

                    // 図形の描画
                    using ( Graphics gDraw = Graphics.FromImage( bmpTemp ) )
                    {
                        // 反転している枠の場合は逆反転した図形を追加
                        gpArea = new GraphicsPath();
                        hBrush = new SolidBrush( ptClr );
                        // Same zoom-adjusted frame width as DrawCircleFrame: 2 divided by the
                        // scale, at least 1.
                        float fFrameWidth = iPenWidth / fScale;
                        if ( fFrameWidth < 1f )
                        {
                            fFrameWidth = 1f;
                        }

                        /// 巨大な色を付けた四角の中に穴あきの図形が出来る為逆反転した図形を上書きして戻す
                        if ( bReversal == true )
                        {
                            // A rectangle inside the full-bitmap rectangle under default alternate
                            // filling paints the whole bitmap except the drawn rectangle.
                            Rectangle recReversal = new Rectangle( 0, 0, bmpTemp.Width, bmpTemp.Height );
                            gpArea.AddRectangle( recReversal );
                        }

                        // レイヤーの描画
                        gpArea.AddRectangle( new Rectangle( iX, iY, ( int )dX, ( int )dY ) ); // 四角の描画
                        // The outer rectangle is not drawn when bReversal is false, so only the
                        // shape itself is filled.
                        gDraw.FillPath( hBrush, gpArea );

                        // 確定描画と一時描画でペンを切り替える
                        if ( bDecision == true )
                        {
                            // ペンの色の濃さは255値を使って枠の太さは1
                            hPen = new Pen( ptClr, 1 );
                        }
                        else
                        {
                            // グラフと描画部のペンが違うので枠を描画
                            hPen = new Pen( Color.FromArgb( 250, ptClr ), 1 );
                        }
                        // The outline is drawn in both modes: full color on commit, alpha 250 for
                        // preview.
                        gDraw.DrawRectangle( hPen, iX, iY, ( int )dX, ( int )dY );

                        // 一時描画に枠だけ表示する場合は枠を描く
                        if ( bDecision == false )
                        {
                            // 分割枠の描画
                            if ( fScale < LIMIT_SUB_FLAME )
                            {
                                int iFrameX = 0;
                                int iFrameY = 0;
                                int iFrameW = 0;
                                int iFrameH = 0;

                                // 後片付け
                                if ( hPen != null )
                                {
                                    // The outline pen is replaced by the frame pen only when
                                    // handles are drawn.
                                    hPen.Dispose();
                                    hPen = null;
                                }

                                // 枠の描画
                                hPen = new Pen( COLOR_FRAME, fFrameWidth );

                                // 左上
                                GetSubFrameCoodinate( iX, iY, fScale, ref iFrameX, ref iFrameY, ref iFrameW, ref iFrameH );
                                gDraw.DrawRectangle( hPen, iFrameX, iFrameY, iFrameW, iFrameH );

                                // 左下
                                GetSubFrameCoodinate( iX, iY + ( int )dY, fScale, ref iFrameX, ref iFrameY, ref iFrameW, ref iFrameH );
                                gDraw.DrawRectangle( hPen, iFrameX, iFrameY, iFrameW, iFrameH );

                                // 右上
                                GetSubFrameCoodinate( iX + ( int )dX, iY, fScale, ref iFrameX, ref iFrameY, ref iFrameW, ref iFrameH );
                                gDraw.DrawRectangle( hPen, iFrameX, iFrameY, iFrameW, iFrameH );

                                // 右下
                                GetSubFrameCoodinate( iX + ( int )dX, iY + ( int )dY, fScale, ref iFrameX, ref iFrameY, ref iFrameW, ref iFrameH );
                                gDraw.DrawRectangle( hPen, iFrameX, iFrameY, iFrameW, iFrameH );
                            }
                        }
                    }
                }
                else
                {
                    // 同じ座標の場合点を描画
                    bmpTemp.SetPixel( pos1.X, pos1.Y, clr );
                }
            }
            catch ( Exception ex )
            {
                ErrMsg = ex.Message;
                ErrTrace = ex.StackTrace;
            }
            finally
            {
                if ( hPen != null )
                {
                    hPen.Dispose();
                    hPen = null;
                }

                if ( hBrush != null )
                {
                    hBrush.Dispose();
                    hBrush = null;
                }

                if ( bmp != null )
                {
                    bmp.Dispose();
                    bmp = null;
                }

                if ( gpArea != null )
                {
                    gpArea.Dispose();
                    gpArea = null;
                }

                GC.Collect();
            }

            // Returned even if drawing threw, since this catch does not dispose the copy.
            return bmpTemp;
        }

        /// <summary>
        /// 多角形の描画
        /// </summary>
        /// <param name="clr">描画する図形の色</param>
        /// <param name="arrPolygon">描画する座標配列</param>
        /// <param name="bReversal">塗りつぶし領域反転</param>
        /// <param name="iPattarn">点線パターン</param>
        /// <param name="iLayerNo">使用するレイヤー</param>
        /// <param name="bDecision">図形を確定バッファに描画するか true:する false:しない</param>
        /// <param name="bErase">消しゴムの場合はtrue</param>
        public void DrawPolygon( Color clr, Point[] arrPolygon, bool bReversal, int iPattarn, int iLayerNo, bool bDecision, bool bErase )
        {
            // Fills and outlines a polygon onto layer 1 or 2 or the preview; with bReversal
            // everything outside it is filled. Fewer than three points are set as single pixels.
            Bitmap bmpTemp = null;
            Pen hPen = null;
            SolidBrush hBrush = null;
            GraphicsPath gpArea = null;
            Color ptClr = Color.Empty;

            ErrMsg = "";
            ErrTrace = "";

            try
            {
                // 図形を確定バッファに描画する場合
                if ( bDecision == true )
                {
                    switch ( iLayerNo )
                    {
                        case 0:
                            break;
                        case 1:
                            bmpTemp = new Bitmap( m_bmpMainLayer1 );
                            break;
                        case 2:
                            bmpTemp = new Bitmap( m_bmpMainLayer2 );
                            break;
                    }
                }
                else
                {
                    // 一時描画用のビットマップを破棄
                    if ( m_bmpMainDraw != null )
                    {
                        m_bmpMainDraw.Dispose();
                        m_bmpMainDraw = null;
                    }
                    bmpTemp = new Bitmap( BackWidth, BackHeight );
                }

                // 消しゴムの場合
                if ( bErase == true )
                {
                    ptClr = COLOR_ERASE;
                }
                else
                {
                    ptClr = clr;
                }

                // 図形の描画
                if ( arrPolygon.Length != 0 )
                {
                    if ( arrPolygon.Length >= 3 )
                    {
                        using ( Graphics gDraw = Graphics.FromImage( bmpTemp ) )
                        {
                            // Winding fill lets a self-intersecting polygon be filled completely;
                            // in reversal mode alternate fill is used so the polygon is left as a
                            // hole.
                            gpArea = new GraphicsPath( FillMode.Winding );
                            hBrush = new SolidBrush( ptClr );

                            if ( bReversal == true )
                            {
                                gpArea.AddRectangle( new Rectangle( 0, 0, bmpTemp.Width, bmpTemp.Height ) );
                                gpArea.FillMode = FillMode.Alternate;
                            }

                            gpArea.AddPolygon( arrPolygon );
                            gDraw.FillPath( hBrush, gpArea );

                            // 確定描画と一時描画でペンを切り替える
                            if ( bDecision == true )
                            {
                                hPen = new Pen( ptClr, 1 );
                            }
                            else
                            {
                                hPen = new Pen( Color.FromArgb( 250, ptClr ), 1 );
                            }

                            // Outline pen follows the same rule as the other shapes: full color on
                            // commit, alpha 250 for preview.
                            gDraw.DrawPolygon( hPen, arrPolygon );
                        }
                    }
                    else
                    {
                        // 描かれるオブジェクト数が2以下だった時全て抜粋して描画
                        for ( int iIndex = 0; iIndex < arrPolygon.Length; ++iIndex )
                        {
                            // With one or two points there is no area, so each point is set as a
                            // pixel in the alpha-250 color even when committing; a point outside
                            // the bitmap throws and ends in ErrMsg.
                            bmpTemp.SetPixel( arrPolygon[ iIndex ].X, arrPolygon[ iIndex ].Y, Color.FromArgb( 250, ptClr ) );
                        }

                    }
                }

                // bmpTempに描かれている消しゴムの色を抜く
                bmpTemp.MakeTransparent( COLOR_ERASE );

                // 図形を確定バッファに描画する場合
                if ( bDecision == true )
                {
                    if ( iLayerNo == 1 )
                    {
                        m_bmpMainLayer1.Dispose();
                        m_bmpMainLayer1 = new Bitmap( bmpTemp );
                    }
                    else if ( iLayerNo == 2 )
                    {
                        m_bmpMainLayer2.Dispose();
                        m_bmpMainLayer2 = new Bitmap( bmpTemp );
                    }

                    // 一時描画用のビットマップを破棄
                    if ( m_bmpMainDraw != null )
                    {
                        m_bmpMainDraw.Dispose();
                        m_bmpMainDraw = null;
                    }
                }
                else
                {
                    m_bmpMainDraw = new Bitmap( bmpTemp );
                }


            }
            catch ( Exception ex )
            {
                ErrMsg = ex.Message;
                ErrTrace = ex.StackTrace;
            }
            finally
            {
                if ( hPen != null )
                {
                    hPen.Dispose();
                    hPen = null;
                }

                if ( hBrush != null )
                {
                    hBrush.Dispose();
                    hBrush = null;
                }

                // Disposed in both modes, since the layer or preview was given its own copy.
                if ( bmpTemp != null )
                {
                    bmpTemp.Dispose();
                    bmpTemp = null;
                }

                if ( gpArea != null )
                {
                    gpArea.Dispose();
                    gpArea = null;
                }
                GC.Collect();
            }
        }

        /// <summary>
        /// 多角形の描画
        /// </summary>
        /// <param name="clr">描画する図形の色</param>
        /// <param name="arrPolygon">描画する座標配列</param>
        /// <param name="bReversal">塗りつぶし領域反転</param>
        /// <param name="iPattarn">点線パターン</param>
        /// <param name="bDecision">図形を確定バッファに描画するか true:する false:しない</param>
        /// <param name="bErase">消しゴムの場合はtrue</param>
        /// <param name="bmp">描画するビットマップ</param>
        /// <returns>描画したビットマップ</returns>
        public Bitmap DrawPolygon( Color clr, Point[] arrPolygon, bool bReversal, int iPattarn, bool bDecision, bool bErase, Bitmap bmp )
        {
            // Bitmap-returning polygon: same fill, reversal and small-array rules as the layer
            // overload, on a copy of bmp; bmp is always disposed and eraser magenta is kept.
            Bitmap bmpTemp = new Bitmap( bmp );
            Pen hPen = null;
            SolidBrush hBrush = null;
            GraphicsPath gpArea = null;
            Color ptClr = Color.Empty;

            ErrMsg = "";
            ErrTrace = "";

            try
            {
                // 消しゴムの場合
                if ( bErase == true )
                {
                    ptClr = COLOR_ERASE;
                }
                else
                {
                    ptClr = clr;
                }

                // 図形の描画
                if ( arrPolygon.Length != 0 )
                {
                    if ( arrPolygon.Length >= 3 )
                    {
                        using ( Graphics gDraw = Graphics.FromImage( bmpTemp ) )
                        {
                            gpArea = new GraphicsPath( FillMode.Winding );
                            hBrush = new SolidBrush( ptClr );

                            if ( bReversal == true )
                            {
                                gpArea.AddRectangle( new Rectangle( 0, 0, bmpTemp.Width, bmpTemp.Height ) );
                                gpArea.FillMode = FillMode.Alternate;
                            }

                            gpArea.AddPolygon( arrPolygon );
                            gDraw.FillPath( hBrush, gpArea );

                            // 確定描画と一時描画でペンを切り替える
                            if ( bDecision == true )
                            {
                                hPen = new Pen( ptClr, 1 );
                            }
                            else
                            {
                                hPen = new Pen( Color.FromArgb( 250, ptClr ), 1 );
                            }

                            gDraw.DrawPolygon( hPen, arrPolygon );
                        }
                    }
                    else
                    {
                        // 描かれるオブジェクト数が2以下だった時全て抜粋して描画
                        for ( int iIndex = 0; iIndex < arrPolygon.Length; ++iIndex )
                        {
                            // As in the layer overload, one or two points become pixels in the
                            // alpha-250 color.
                            bmpTemp.SetPixel( arrPolygon[ iIndex ].X, arrPolygon[ iIndex ].Y, Color.FromArgb( 250, ptClr ) );
                        }
                    }
                }


            }
            catch ( Exception ex )
            {
                ErrMsg = ex.Message;
                ErrTrace = ex.StackTrace;
            }
            finally
            {
                if ( hPen != null )
                {
                    hPen.Dispose();
                    hPen = null;
                }

                if ( hBrush != null )
                {
                    hBrush.Dispose();
                    hBrush = null;
                }

                // The input bitmap is disposed whatever the mode.
                if ( bmp != null )
                {
                    bmp.Dispose();
                    bmp = null;
                }

                if ( gpArea != null )
                {
                    gpArea.Dispose();
                    gpArea = null;
                }

                GC.Collect();
            }

            return bmpTemp;
        }

        /// <summary>
        /// サムネイル用画像の取得(オリジナル色)
        /// </summary>
        /// <param name="iWidth">指定幅</param>
        /// <param name="iHeight">指定高さ</param>
        /// <returns>サムネイル用画像のビットマップ</returns>
        public Bitmap GetThumbnailOrgBitmap( int iWidth, int iHeight )
        {
            // Stretches the whole original, margins included, to the requested size without
            // keeping its aspect ratio; GetThumbnailSize supplies a size that does. Without an
            // original the blank bitmap is returned.
            Bitmap bmpTemp = new Bitmap( iWidth, iHeight );
            ErrMsg = "";
            ErrTrace = "";

            try
            {
                // 図形の描画
                if ( m_bmpMainOriginal != null )
                {
                    using ( Graphics gDraw = Graphics.FromImage( bmpTemp ) )
                    {
                        // DrawImage with an explicit size scales the full source to iWidth x
                        // iHeight.
                        gDraw.DrawImage( m_bmpMainOriginal, 0, 0, iWidth, iHeight );
                    }
                }

            }
            catch ( Exception ex )
            {
                ErrMsg = ex.Message;
                ErrTrace = ex.StackTrace;
            }

            return bmpTemp;
        }

        /// <summary>
        /// 図形の描画サイズ取得
        /// </summary>
        /// <param name="iMaxWidth">指定最大幅</param>
        /// <param name="iMaxHeight">指定最大高さ</param>
        /// <param name="iRetWidth">結果の幅</param>
        /// <param name="iRetHeight">結果の高さ</param>
        public void GetThumbnailSize( int iMaxWidth, int iMaxHeight, ref int iRetWidth, ref int iRetHeight )
        {
            iRetWidth = 0;
            iRetHeight = 0;

            double dWidthRatio = 0;
            double dHeightRatio = 0;
            double dScale = 0;

            // Same fit rule as SetThumbImage, but on the whole back image and with rounding
            // instead of truncation.
            dWidthRatio = ( double )iMaxWidth / BackWidth;
            dHeightRatio = ( double )iMaxHeight / BackHeight;

            // 横に合わせる
            dScale = dWidthRatio;

            // オリジナルの縦横を検査して出来るだけ大きく
            if ( dWidthRatio > dHeightRatio )
            {
                // 縦に合わせる
                dScale = dHeightRatio;
            }

            // Example: back 300x200 into 100x100 gives ratios 0.333 and 0.5, scale 0.333, result
            // 100x67 (66.67 rounded).
            iRetWidth = ( int )Math.Round( BackWidth * dScale, 0, MidpointRounding.AwayFromZero );
            iRetHeight = ( int )Math.Round( BackHeight * dScale, 0, MidpointRounding.AwayFromZero );

            // The clamps guard against rounding pushing a side one pixel past its limit.
            if ( iRetWidth > iMaxWidth )
            {
                iRetWidth = iMaxWidth;
            }
            if ( iRetHeight > iMaxHeight )
            {
                iRetHeight = iMaxHeight;
            }
        }

        /// <summary>
        /// サムネイル用インデックス画像の取得
        /// </summary>
        /// <param name="iLayerNo"></param>
        /// <param name="iWidth">指定幅</param>
        /// <param name="iHeight">指定高さ</param>
        /// <returns>サムネイル用画像のビットマップ</returns>
        public Bitmap GetThumbnailDrawBitmap( int iLayerNo, int iWidth, int iHeight )
        {
            // Renders the chosen layer over a gray checkerboard, so transparent areas show as a
            // pattern, scaled to iWidth x iHeight.
            Bitmap bmpTemp = new Bitmap( iWidth, iHeight );
            ErrMsg = "";
            ErrTrace = "";

            using ( Graphics gDraw = Graphics.FromImage( bmpTemp ) )
            {
                try
                {
                    // 市松模様の格子で背景を埋める
                    int iLine = 2;
                    // Cells are 2 pixels square and the loops run width/2 by height/2 cells, so
                    // with an odd size the last row or column stays transparent, e.g. width 101
                    // gives 50 cells covering 100 pixels.
                    for ( int iY = 0; iY < iHeight / iLine; ++iY )
                    {
                        for ( int iX = 0; iX < iWidth / iLine; ++iX )
                        {
                            Color ptClr = Color.Empty;
                            // The color follows the parity of both cell indexes: same parity gives
                            // DarkGray, different parity DimGray.
                            if ( iX % 2 == 0 )
                            {
                                if ( iY % 2 == 0 )
                                {
                                    ptClr = Color.DarkGray;
                                }
                                else
                                {
                                    ptClr = Color.DimGray;
                                }
                            }
                            else
                            {
                                if ( iY % 2 == 0 )
                                {
                                    ptClr = Color.DimGray;
                                }
                                else
                                {
                                    ptClr = Color.DarkGray;
                                }
                            }
                            SolidBrush hBrush = new SolidBrush( ptClr );
                            gDraw.FillRectangle( hBrush, iX * iLine, iY * iLine, iLine, iLine );
                            hBrush.Dispose();
                            hBrush = null;
                        }
                    }

                    // マスク画像を描画
                    switch ( iLayerNo )
                    {
                        case 0:
                            break;
                        case 1:
                            // The layer is stretched from back size to the requested size; passing
                            // 2 needs layer 2 to exist.
                            gDraw.DrawImage( m_bmpMainLayer1, 0, 0, iWidth, iHeight );
                            break;
                        case 2:
                            gDraw.DrawImage( m_bmpMainLayer2, 0, 0, iWidth, iHeight );
                            break;
                    }

                }
                catch ( Exception ex )
                {
                    ErrMsg = ex.Message;
                    ErrTrace = ex.StackTrace;
                }
            }

            return bmpTemp;
        }

        /// <summary>
        /// 元データで塗られた部分をビットマップに描画
        /// </summary>
        /// <param name="clr">塗りつぶし色</param>
        /// <param name="iWidth">横幅</param>
        /// <param name="iHeight">高さ</param>
        /// <param name="arrDraw">塗りつぶし領域</param>
        /// <returns>作成したビットマップ</returns>
        private Bitmap CreateBmpDraw( Color clr, int iWidth, int iHeight, int[][] arrDraw )
        {
            // Paints one pixel in clr for each nonzero entry of arrDraw, row index as y and column
            // index as x, shifted by the margin so the array covers the main region inside the
            // back image.
            Bitmap bmpTemp = new Bitmap( iWidth, iHeight );
            SolidBrush hBrush = null;

            ErrMsg = "";
            ErrTrace = "";

            using ( Graphics gDraw = Graphics.FromImage( bmpTemp ) )
            {
                try
                {
                    // ブラシの設定
                    hBrush = new SolidBrush( clr );

                    // マスクデータを取得する為に横幅、縦幅にオフセットを足していく
                    for ( int iY = 0; iY < arrDraw.Length; ++iY )
                    {
                        // Rows may differ in length; each row is read to its own length.
                        for ( int iX = 0; iX < arrDraw[ iY ].Length; ++iX )
                        {
                            // 塗りつぶし処理
                            if ( Convert.ToBoolean( arrDraw[ iY ][ iX ] ) == true )
                            {
                                // Example: margins 5 and 5 with arrDraw[2][3] = 1 fill pixel (8,
                                // 7).
                                gDraw.FillRectangle( hBrush, iX + MarginWidth, iY + MarginHeight, 1, 1 );
                            }
                        }
                    }
                }
                catch ( Exception ex )
                {
                    ErrMsg = ex.Message;
                    ErrTrace = ex.StackTrace;
                }
                finally
                {
                    if ( hBrush != null )
                    {
                        hBrush.Dispose();
                        hBrush = null;
                    }
                }
            }

            return bmpTemp;
        }

        /// <summary>
        /// 画像より塗りつぶし領域をマスク配列に変換する
        /// </summary>
        /// <param name="iEnabledLayer">対象のレイヤー(ビット指定)</param>
        /// <returns>マスク配列</returns>
        public int[][] GetMaskData( int iEnabledLayer )
        {
            // Result is always MainHeight rows of MainWidth zeros, filled in only when
            // iEnabledLayer selects a layer: bit 1 is layer 1, bit 2 layer 2, and both merge layer
            // 2 over layer 1.
            int[][] retMask = new int[ MainHeight ][];
            for ( int iY = 0; iY < MainHeight; ++iY )
            {
                retMask[ iY ] = new int[ MainWidth ];
            }

            Bitmap bmpTemp = null;
            // 描画しているマスクを取得
            if ( ( iEnabledLayer & 1 ) > 0 )
            {
                // レイヤー1
                bmpTemp = new Bitmap( m_bmpMainLayer1 );
                // レイヤーの合併
                if ( ( iEnabledLayer & 2 ) > 0 )
                {
                    // レイヤー2
                    using ( Graphics g = Graphics.FromImage( bmpTemp ) )
                    {
                        // Layer 2 is drawn over a copy of layer 1, so where both are painted layer
                        // 2's pixel decides the mask test.
                        g.DrawImage( m_bmpMainLayer2, 0, 0, m_bmpMainLayer2.Width, m_bmpMainLayer2.Height );
                    }
                }
            }
            else
            {
                // With only bit 2 set, layer 2 is copied alone.
                if ( ( iEnabledLayer & 2 ) > 0 )
                {
                    // レイヤー2
                    bmpTemp = new Bitmap( m_bmpMainLayer2 );
                }
            }

            if ( bmpTemp != null )
            {
                // Pixels are read through BitmapPlus between BeginAccess and EndAccess on the
                // merged copy.
                BitmapPlus bmpPlus = new BitmapPlus( bmpTemp );
                bmpPlus.BeginAccess();

                int iWidth = retMask[ 0 ].Length;
                for ( int iIndex = 0, iStep = retMask.Length; iIndex < iStep; ++iIndex )
                {
                    for ( int iInner = 0; iInner < iWidth; ++iInner )
                    {
                        // Reads only the main region, offset by the margin, so index [y][x]
                        // matches the layout CreateBmpDraw writes.
                        bool bMask = GetMaskDataToBitmap( iInner + MarginWidth, iIndex + MarginHeight, bmpPlus );
                        int iMask = 0;
                        if ( bMask == true )
                        {
                            iMask = 1;
                        }
                        retMask[ iIndex ][ iInner ] = iMask;
                    }
                }
                bmpPlus.EndAccess();
                bmpPlus = null;
            }

            // The merged copy is disposed once the array is filled.
            if ( bmpTemp != null )
            {
                bmpTemp.Dispose();
                bmpTemp = null;
            }

            return retMask;
        }

        /// <summary>
        /// 塗りつぶし領域上にあるか判定
        /// </summary>
        /// <param name="x">横座標</param>
        /// <param name="y">縦座標</param>
        /// <param name="bmpPlus">描画されている領域</param>
        /// <returns>
        /// 描画領域上にある場合true
        /// </returns>
        private bool GetMaskDataToBitmap( int x, int y, BitmapPlus bmpPlus )
        {
            // A pixel counts only when its full ARGB equals COLOR_MASK, opaque gold; preview
            // strokes at alpha 250 and every other color give false.
            bool bRet = false;
            Color ptColor = bmpPlus.GetPixel( x, y );
            int iArgb = ptColor.ToArgb();
            if ( iArgb.Equals( COLOR_MASK.ToArgb() ) == true )
            {
                // 領域上
                bRet = true;
            }

            return bRet;
        }

        #endregion

        #endregion
    }
}
