/*
 * Draws a chessboard and its pieces onto numbered drawing layers inherited from ChessBoardPainter,
 * repaints a single square under a mouse position, draws drag lines and arrows between two click
 * points, and exports a scaled crop of a bitmap to a file. The board geometry is fixed: 44-pixel
 * squares starting at (20, 88), so the board spans x 20–372 and y 88–440. The constructor
 * precomputes each square's corners from that geometry, and the square repaint uses them for hit
 * tests. The board-filling methods share the lightFirst toggle, which flips once per column.
 * Square repaints go to layer 0, and the overlay methods work on layers 1 and 2.
 */
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// LayerGraphics and the PieceBitmap, OverlayBitmap, ArrowBitmap and PreviewBitmap images come from
/// ChessBoardPainter, and all drawing here goes through them.
/// </summary>
public class ChessBoardRenderer:ChessBoardPainter{
    /// <summary>
    /// Every coordinate below is a multiple of or an offset from this value. originY being exactly
    /// twice this value is what lets the fill loops step by originY.
    /// </summary>
    const int SquareSize = 44;

    /// <summary>
    /// Flipped after each of the 8 columns, an even count, so every full pass ends with the value
    /// it started with and column 0 keeps the same top colour across repeated redraws.
    /// </summary>
    private bool lightFirst = true;                               //　交互塗り切り替え
    private Font labelFont = new Font("Arial", 12);              //　テキストフォント
    public Brush LabelBrush = new SolidBrush(Color.Black);            //　黒テキスト色
    /// <summary>
    /// RedrawSquareAt gives this brush to squares whose row and column have the same parity, which
    /// matches the fill loops only while lightFirst is true when they start.
    /// </summary>
    public Brush LightSquareBrush = new SolidBrush(Color.FromArgb(255, 255, 255)); //　白マス色
    public Brush DarkSquareBrush = new SolidBrush(Color.FromArgb(245, 245, 245));   //　黒マス色
    public Pen MovePen = new Pen(Color.FromArgb(255, 20, 147), 5);         //　色(本体)
    /// <summary>
    /// Same colour and width as MovePen. The constructor adds a dotted dash style, and both pens
    /// get an arrowhead end cap.
    /// </summary>
    public Pen DottedPen = new Pen(Color.FromArgb(255, 20, 147), 5);           //　色(軌跡)
    /// <summary>
    /// Used only by DrawDragLine.
    /// </summary>
    public Pen DragPen = new Pen(Color.FromArgb(0, 0, 0), 1);       //　色(境界)
    /// <summary>
    /// Filled once in the constructor and indexed [row, column], with row growing downward.
    /// RedrawSquareAt hit-tests against this array and bottomRight.
    /// </summary>
    private Point[,] topLeft = new Point[8, 8]; //　各マスの左上座標
    private Point[,] bottomRight = new Point[8, 8]; //　各マスの右下座標
    /// <summary>
    /// originY is also used as a multiplier: rows are filled at originY*row and file labels sit at
    /// originY*5 = 440, so both line up only while originY equals 2*SquareSize.
    /// </summary>
    private int originX = 20;                               //　描画始点(X)
    private int originY = 88;                               //　描画始点(Y)
    /// <summary>
    /// Start point at index 0 and end point at index 1, filled in by callers. The overlay methods
    /// read these points but never write them.
    /// </summary>
    public Point[] ClickPoints = new Point[2];
    /// <summary>
    /// Region cut out by SaveImage. x 0–372 and y 88–460 cover the rank labels near x 3, the
    /// 352-pixel board from x 20 and the file labels starting at y 440.
    /// </summary>
    Rectangle sourceRect = new Rectangle(0, 88, 372, 372);
    /// <summary>
    /// Output size of the saved picture: the 372-pixel square is scaled down to 250 pixels.
    /// </summary>
    Rectangle targetRect = new Rectangle(0, 0, 250, 250);
    /// <summary>
    /// Row 0 holds the rank numbers top to bottom and row 1 the file letters left to right.
    /// DrawBoardWithLabels indexes both with the same loop counter.
    /// </summary>
    string[,] coordinateLabels = {{"8","7","6","5","4","3","2","1"},
                      {"a","b","c","d","e","f","g","h"}};
    /// <summary>
    /// Indexed [side, piece], with side 0 or 1 and piece 0–5 as loaded by the constructor. The side
    /// index is also the pieceColor value RedrawSquareAt expects.
    /// </summary>
    Image[,] pieceImages = new Image[2, 6];

    /// <summary>
    /// Paints all 64 squares and the starting pieces onto one layer, without labels. Each inner
    /// step paints two squares, at y = 88*row and y = 88*row + 44, so rows 1–4 give y 88, 132, …,
    /// 396 and cover the eight squares of the column. lightFirst decides which colour the upper
    /// square of each pair gets.
    /// </summary>
    public void DrawStartingPosition(int layer) {
        for (int column = 0; column < 8; column++) {
            if (lightFirst) {
                for (int row = 1; row < 5; row++) {
                    LayerGraphics[layer].FillRectangle(LightSquareBrush, originX + SquareSize * column, originY * row, SquareSize, SquareSize);
                    LayerGraphics[layer].FillRectangle(DarkSquareBrush, originX + SquareSize * column, SquareSize + originY * row, SquareSize, SquareSize);
                }
                lightFirst = false;
            } else {
                for (int row = 1; row < 5; row++) {
                    LayerGraphics[layer].FillRectangle(DarkSquareBrush, originX + SquareSize * column, originY * row, SquareSize, SquareSize);
                    LayerGraphics[layer].FillRectangle(LightSquareBrush, originX + SquareSize * column, SquareSize + originY * row, SquareSize, SquareSize);
                }
                lightFirst = true;
            }
        }
        // rank is a board row counted from the top. Side 0 uses row 7 (y 88 + 308 = 396) and side
        // 1 uses row 0 (y 88).
        int rank;
        for (int side = 0; side < 2; side++) {
            if (side == 0) rank = 7;
            else rank = 0;

            // Left to right, the back-rank image indices are 4, 3, 2, 1, 0, 2, 3, 4. For both
            // sides this puts index 1 on column 3 and index 0 on column 4.
            LayerGraphics[layer].DrawImage(pieceImages[side, 4], originX, originY + SquareSize * rank, SquareSize, SquareSize);
            LayerGraphics[layer].DrawImage(pieceImages[side, 3], originX + SquareSize, originY + SquareSize * rank, SquareSize, SquareSize);
            LayerGraphics[layer].DrawImage(pieceImages[side, 2], originX + SquareSize * 2, originY + SquareSize * rank, SquareSize, SquareSize);
            LayerGraphics[layer].DrawImage(pieceImages[side, 1], originX + SquareSize * 3, originY + SquareSize * rank, SquareSize, SquareSize);
            LayerGraphics[layer].DrawImage(pieceImages[side, 0], originX + SquareSize * 4, originY + SquareSize * rank, SquareSize, SquareSize);
            LayerGraphics[layer].DrawImage(pieceImages[side, 2], originX + SquareSize * 5, originY + SquareSize * rank, SquareSize, SquareSize);
            LayerGraphics[layer].DrawImage(pieceImages[side, 3], originX + SquareSize * 6, originY + SquareSize * rank, SquareSize, SquareSize);
            LayerGraphics[layer].DrawImage(pieceImages[side, 4], originX + SquareSize * 7, originY + SquareSize * rank, SquareSize, SquareSize);
        }
        // Pawns, image index 5, go one row inward from each back rank: row 6 (y 352) for side 0
        // and row 1 (y 132) for side 1.
        for (int side = 0; side < 2; side++) {
            for (int column = 0; column < 8; column++) {
                if (side == 0) LayerGraphics[layer].DrawImage(pieceImages[side, 5], originX + SquareSize * column, originY + SquareSize * 6, SquareSize, SquareSize);
                else LayerGraphics[layer].DrawImage(pieceImages[side, 5], originX + SquareSize * column, originY + SquareSize * 1, SquareSize, SquareSize);
            }
        }
    }
    /// <summary>
    /// Performs the same drawing as the single-layer overload, repeating each call on secondLayer
    /// so both layers end with identical content. lightFirst still flips once per column, so both
    /// layers get the same colouring.
    /// </summary>
    public void DrawStartingPosition(int layer,int secondLayer)
    {
        for (int column = 0; column < 8; column++)
        {
            if (lightFirst)
            {
                for (int row = 1; row < 5; row++)
                {
                    LayerGraphics[layer].FillRectangle(LightSquareBrush, originX + SquareSize * column, originY * row, SquareSize, SquareSize);
                    LayerGraphics[layer].FillRectangle(DarkSquareBrush, originX + SquareSize * column, SquareSize + originY * row, SquareSize, SquareSize);

                    LayerGraphics[secondLayer].FillRectangle(LightSquareBrush, originX + SquareSize * column, originY * row, SquareSize, SquareSize);
                    LayerGraphics[secondLayer].FillRectangle(DarkSquareBrush, originX + SquareSize * column, SquareSize + originY * row, SquareSize, SquareSize);
                }
                lightFirst = false;
            }
            else
            {
                for (int row = 1; row < 5; row++)
                {
                    LayerGraphics[layer].FillRectangle(DarkSquareBrush, originX + SquareSize * column, originY * row, SquareSize, SquareSize);
                    LayerGraphics[layer].FillRectangle(LightSquareBrush, originX + SquareSize * column, SquareSize + originY * row, SquareSize, SquareSize);

                    LayerGraphics[secondLayer].FillRectangle(DarkSquareBrush, originX + SquareSize * column, originY * row, SquareSize, SquareSize);
                    LayerGraphics[secondLayer].FillRectangle(LightSquareBrush, originX + SquareSize * column, SquareSize + originY * row, SquareSize, SquareSize);
                }
                lightFirst = true;
            }
        }
        int rank;
        for (int side = 0; side < 2; side++)
        {
            if (side == 0) rank = 7;
            else rank = 0;

            LayerGraphics[layer].DrawImage(pieceImages[side, 4], originX, originY + SquareSize * rank, SquareSize, SquareSize);
            LayerGraphics[layer].DrawImage(pieceImages[side, 3], originX + SquareSize, originY + SquareSize * rank, SquareSize, SquareSize);
            LayerGraphics[layer].DrawImage(pieceImages[side, 2], originX + SquareSize * 2, originY + SquareSize * rank, SquareSize, SquareSize);
            LayerGraphics[layer].DrawImage(pieceImages[side, 1], originX + SquareSize * 3, originY + SquareSize * rank, SquareSize, SquareSize);
            LayerGraphics[layer].DrawImage(pieceImages[side, 0], originX + SquareSize * 4, originY + SquareSize * rank, SquareSize, SquareSize);
            LayerGraphics[layer].DrawImage(pieceImages[side, 2], originX + SquareSize * 5, originY + SquareSize * rank, SquareSize, SquareSize);
            LayerGraphics[layer].DrawImage(pieceImages[side, 3], originX + SquareSize * 6, originY + SquareSize * rank, SquareSize, SquareSize);
            LayerGraphics[layer].DrawImage(pieceImages[side, 4], originX + SquareSize * 7, originY + SquareSize * rank, SquareSize, SquareSize);

            LayerGraphics[secondLayer].DrawImage(pieceImages[side, 4], originX, originY + SquareSize * rank, SquareSize, SquareSize);
            LayerGraphics[secondLayer].DrawImage(pieceImages[side, 3], originX + SquareSize, originY + SquareSize * rank, SquareSize, SquareSize);
            LayerGraphics[secondLayer].DrawImage(pieceImages[side, 2], originX + SquareSize * 2, originY + SquareSize * rank, SquareSize, SquareSize);
            LayerGraphics[secondLayer].DrawImage(pieceImages[side, 1], originX + SquareSize * 3, originY + SquareSize * rank, SquareSize, SquareSize);
            LayerGraphics[secondLayer].DrawImage(pieceImages[side, 0], originX + SquareSize * 4, originY + SquareSize * rank, SquareSize, SquareSize);
            LayerGraphics[secondLayer].DrawImage(pieceImages[side, 2], originX + SquareSize * 5, originY + SquareSize * rank, SquareSize, SquareSize);
            LayerGraphics[secondLayer].DrawImage(pieceImages[side, 3], originX + SquareSize * 6, originY + SquareSize * rank, SquareSize, SquareSize);
            LayerGraphics[secondLayer].DrawImage(pieceImages[side, 4], originX + SquareSize * 7, originY + SquareSize * rank, SquareSize, SquareSize);
        }
        for (int side = 0; side < 2; side++)
        {
            for (int column = 0; column < 8; column++)
            {
                if (side == 0)
                {
                    LayerGraphics[layer].DrawImage(pieceImages[side, 5], originX + SquareSize * column, originY + SquareSize * 6, SquareSize, SquareSize);
                    LayerGraphics[secondLayer].DrawImage(pieceImages[side, 5], originX + SquareSize * column, originY + SquareSize * 6, SquareSize, SquareSize);
                }
                else
                {
                    LayerGraphics[layer].DrawImage(pieceImages[side, 5], originX + SquareSize * column, originY + SquareSize * 1, SquareSize, SquareSize);
                    LayerGraphics[secondLayer].DrawImage(pieceImages[side, 5], originX + SquareSize * column, originY + SquareSize * 1, SquareSize, SquareSize);
                }
            }
        }
    }
    /// <summary>
    /// Paints the 64 squares and the coordinate labels onto one layer but draws no pieces. The
    /// square filling is the same as in DrawStartingPosition.
    /// </summary>
    public void DrawBoardWithLabels(int layer) {
        for (int column = 0; column < 8; column++) {
            if (lightFirst) {
                for (int row = 1; row < 5; row++) {
                    LayerGraphics[layer].FillRectangle(LightSquareBrush, originX + SquareSize * column, originY * row, SquareSize, SquareSize);
                    LayerGraphics[layer].FillRectangle(DarkSquareBrush, originX + SquareSize * column, SquareSize + originY * row, SquareSize, SquareSize);
                }

                lightFirst = false;
            } else {
                for (int row = 1; row < 5; row++) {
                    LayerGraphics[layer].FillRectangle(DarkSquareBrush, originX + SquareSize * column, originY * row, SquareSize, SquareSize);
                    LayerGraphics[layer].FillRectangle(LightSquareBrush, originX + SquareSize * column, SquareSize + originY * row, SquareSize, SquareSize);
                }

                lightFirst = true;
            }
            // Here column serves as a row index. Rank label k is drawn at x 3 (20/6 in integer
            // division) and y 88 + 44k + 15, in the left margin beside row k.
            LayerGraphics[layer].DrawString(coordinateLabels[0, column], labelFont, LabelBrush, originX / 6, originY + SquareSize * column + 15);
            // File letters sit at y originY*5 = 440, directly below the last row, 15 pixels into
            // each column.
            LayerGraphics[layer].DrawString(coordinateLabels[1, column], labelFont, LabelBrush, originX + SquareSize * column + 15, originY * 5);
        }
    }
    /// <summary>
    /// Two-layer version: the squares and both label sets go onto layer and secondLayer alike.
    /// </summary>
    public void DrawBoardWithLabels(int layer,int secondLayer)
    {
        for (int column = 0; column < 8; column++)
        {
            if (lightFirst)
            {
                for (int row = 1; row < 5; row++)
                {
                    LayerGraphics[layer].FillRectangle(LightSquareBrush, originX + SquareSize * column, originY * row, SquareSize, SquareSize);
                    LayerGraphics[layer].FillRectangle(DarkSquareBrush, originX + SquareSize * column, SquareSize + originY * row, SquareSize, SquareSize);

                    LayerGraphics[secondLayer].FillRectangle(LightSquareBrush, originX + SquareSize * column, originY * row, SquareSize, SquareSize);
                    LayerGraphics[secondLayer].FillRectangle(DarkSquareBrush, originX + SquareSize * column, SquareSize + originY * row, SquareSize, SquareSize);
                }
                lightFirst = false;
            }
            else
            {
                for (int row = 1; row < 5; row++)
                {
                    LayerGraphics[layer].FillRectangle(DarkSquareBrush, originX + SquareSize * column, originY * row, SquareSize, SquareSize);
                    LayerGraphics[layer].FillRectangle(LightSquareBrush, originX + SquareSize * column, SquareSize + originY * row, SquareSize, SquareSize);

                    LayerGraphics[secondLayer].FillRectangle(DarkSquareBrush, originX + SquareSize * column, originY * row, SquareSize, SquareSize);
                    LayerGraphics[secondLayer].FillRectangle(LightSquareBrush, originX + SquareSize * column, SquareSize + originY * row, SquareSize, SquareSize);
                }
                lightFirst = true;
            }
            LayerGraphics[layer].DrawString(coordinateLabels[0, column], labelFont, LabelBrush, originX / 6, originY + SquareSize * column + 15);
            LayerGraphics[layer].DrawString(coordinateLabels[1, column], labelFont, LabelBrush, originX + SquareSize * column + 15, originY * 5);

            LayerGraphics[secondLayer].DrawString(coordinateLabels[0, column], labelFont, LabelBrush, originX / 6, originY + SquareSize * column + 15);
            LayerGraphics[secondLayer].DrawString(coordinateLabels[1, column], labelFont, LabelBrush, originX + SquareSize * column + 15, originY * 5);
        }
    }

    /// <summary>
    /// Repaints, on layer 0, the square whose interior contains (mouseX, mouseY). Unless pieceColor
    /// is 2, it then draws pieceImages[pieceColor, pieceType] on that square, so pieceColor 2 only
    /// clears it. All 64 squares are tested. Any pieceType outside 0–5 matches no case and draws
    /// nothing.
    /// </summary>
    public int RedrawSquareAt(int mouseX, int mouseY, int pieceType, int pieceColor) {
        for (int row = 0; row < 8; row++) {
            for (int column = 0; column < 8; column++) {
                switch (pieceType) {
                    case 0:
                        // The comparisons are strict, so a point on a square's border matches no
                        // square. For example, x = 64 lies between columns 0 and 1, and nothing is
                        // drawn for it.
                        if (mouseX > topLeft[row, column].X && mouseY > topLeft[row, column].Y && mouseX < bottomRight[row, column].X && mouseY < bottomRight[row, column].Y) {
                            // A square is light when its row and column have the same parity: row
                            // 0, column 0 is light and row 0, column 1 is dark. This matches the
                            // fill loops when lightFirst starts true.
                            if (row % 2 == 0) {
                                if (column % 2 == 0) {
                                    LayerGraphics[0].FillRectangle(LightSquareBrush, topLeft[row, column].X, topLeft[row, column].Y, SquareSize, SquareSize);
                                } else {
                                    LayerGraphics[0].FillRectangle(DarkSquareBrush, topLeft[row, column].X, topLeft[row, column].Y, SquareSize, SquareSize);
                                }
                            } else {
                                if (column % 2 == 0) {
                                    LayerGraphics[0].FillRectangle(DarkSquareBrush, topLeft[row, column].X, topLeft[row, column].Y, SquareSize, SquareSize);
                                } else {
                                    LayerGraphics[0].FillRectangle(LightSquareBrush, topLeft[row, column].X, topLeft[row, column].Y, SquareSize, SquareSize);
                                }
                            }

                            // The fill above covers any previous image first. Any pieceColor other
                            // than 0, 1 or 2 indexes past the image table's first dimension and
                            // throws.
                            if (pieceColor != 2) LayerGraphics[0].DrawImage(pieceImages[pieceColor, pieceType], topLeft[row, column].X, topLeft[row, column].Y, SquareSize, SquareSize);
                        }
                        break;
                    // Cases 1–5 repeat case 0 exactly; pieceType only changes which image is
                    // drawn.
                    case 1:
                        if (mouseX > topLeft[row, column].X && mouseY > topLeft[row, column].Y && mouseX < bottomRight[row, column].X && mouseY < bottomRight[row, column].Y) {
                            if (row % 2 == 0) {
                                if (column % 2 == 0) {
                                    LayerGraphics[0].FillRectangle(LightSquareBrush, topLeft[row, column].X, topLeft[row, column].Y, SquareSize, SquareSize);
                                } else {
                                    LayerGraphics[0].FillRectangle(DarkSquareBrush, topLeft[row, column].X, topLeft[row, column].Y, SquareSize, SquareSize);
                                }
                            } else {
                                if (column % 2 == 0) {
                                    LayerGraphics[0].FillRectangle(DarkSquareBrush, topLeft[row, column].X, topLeft[row, column].Y, SquareSize, SquareSize);
                                } else {
                                    LayerGraphics[0].FillRectangle(LightSquareBrush, topLeft[row, column].X, topLeft[row, column].Y, SquareSize, SquareSize);
                                }
                            }

                            if (pieceColor != 2) LayerGraphics[0].DrawImage(pieceImages[pieceColor, pieceType], topLeft[row, column].X, topLeft[row, column].Y, SquareSize, SquareSize);
                        }
                        break;
                    case 2:
                        if (mouseX > topLeft[row, column].X && mouseY > topLeft[row, column].Y && mouseX < bottomRight[row, column].X && mouseY < bottomRight[row, column].Y) {
                            if (row % 2 == 0) {
                                if (column % 2 == 0) {
                                    LayerGraphics[0].FillRectangle(LightSquareBrush, topLeft[row, column].X, topLeft[row, column].Y, SquareSize, SquareSize);
                                } else {
                                    LayerGraphics[0].FillRectangle(DarkSquareBrush, topLeft[row, column].X, topLeft[row, column].Y, SquareSize, SquareSize);
                                }
                            } else {
                                if (column % 2 == 0) {
                                    LayerGraphics[0].FillRectangle(DarkSquareBrush, topLeft[row, column].X, topLeft[row, column].Y, SquareSize, SquareSize);
                                } else {
                                    LayerGraphics[0].FillRectangle(LightSquareBrush, topLeft[row, column].X, topLeft[row, column].Y, SquareSize, SquareSize);
                                }
                            }

                            if (pieceColor != 2) LayerGraphics[0].DrawImage(pieceImages[pieceColor, pieceType], topLeft[row, column].X, topLeft[row, column].Y, SquareSize, SquareSize);
                        }
                        break;
                    case 3:
                        if (mouseX > topLeft[row, column].X && mouseY > topLeft[row, column].Y && mouseX < bottomRight[row, column].X && mouseY < bottomRight[row, column].Y) {
                            if (row % 2 == 0) {
                                if (column % 2 == 0) {
                                    LayerGraphics[0].FillRectangle(LightSquareBrush, topLeft[row, column].X, topLeft[row, column].Y, SquareSize, SquareSize);
                                } else {
                                    LayerGraphics[0].FillRectangle(DarkSquareBrush, topLeft[row, column].X, topLeft[row, column].Y, SquareSize, SquareSize);
                                }
                            } else {
                                if (column % 2 == 0) {
                                    LayerGraphics[0].FillRectangle(DarkSquareBrush, topLeft[row, column].X, topLeft[row, column].Y, SquareSize, SquareSize);
                                } else {
                                    LayerGraphics[0].FillRectangle(LightSquareBrush, topLeft[row, column].X, topLeft[row, column].Y, SquareSize, SquareSize);
                                }
                            }

                            if (pieceColor != 2) LayerGraphics[0].DrawImage(pieceImages[pieceColor, pieceType], topLeft[row, column].X, topLeft[row, column].Y, SquareSize, SquareSize);
                        }
                        break;
                    case 4:
                        if (mouseX > topLeft[row, column].X && mouseY > topLeft[row, column].Y && mouseX < bottomRight[row, column].X && mouseY < bottomRight[row, column].Y) {
                            if (row % 2 == 0) {
                                if (column % 2 == 0) {
                                    LayerGraphics[0].FillRectangle(LightSquareBrush, topLeft[row, column].X, topLeft[row, column].Y, SquareSize, SquareSize);
                                } else {
                                    LayerGraphics[0].FillRectangle(DarkSquareBrush, topLeft[row, column].X, topLeft[row, column].Y, SquareSize, SquareSize);
                                }
                            } else {
                                if (column % 2 == 0) {
                                    LayerGraphics[0].FillRectangle(DarkSquareBrush, topLeft[row, column].X, topLeft[row, column].Y, SquareSize, SquareSize);
                                } else {
                                    LayerGraphics[0].FillRectangle(LightSquareBrush, topLeft[row, column].X, topLeft[row, column].Y, SquareSize, SquareSize);
                                }
                            }

                            if (pieceColor != 2) LayerGraphics[0].DrawImage(pieceImages[pieceColor, pieceType], topLeft[row, column].X, topLeft[row, column].Y, SquareSize, SquareSize);
                        }
                        break;
                    case 5:
                        if (mouseX > topLeft[row, column].X && mouseY > topLeft[row, column].Y && mouseX < bottomRight[row, column].X && mouseY < bottomRight[row, column].Y) {
                            if (row % 2 == 0) {
                                if (column % 2 == 0) {
                                    LayerGraphics[0].FillRectangle(LightSquareBrush, topLeft[row, column].X, topLeft[row, column].Y, SquareSize, SquareSize);
                                } else {
                                    LayerGraphics[0].FillRectangle(DarkSquareBrush, topLeft[row, column].X, topLeft[row, column].Y, SquareSize, SquareSize);
                                }
                            } else {
                                if (column % 2 == 0) {
                                    LayerGraphics[0].FillRectangle(DarkSquareBrush, topLeft[row, column].X, topLeft[row, column].Y, SquareSize, SquareSize);
                                } else {
                                    LayerGraphics[0].FillRectangle(LightSquareBrush, topLeft[row, column].X, topLeft[row, column].Y, SquareSize, SquareSize);
                                }
                            }

                            if (pieceColor != 2) LayerGraphics[0].DrawImage(pieceImages[pieceColor, pieceType], topLeft[row, column].X, topLeft[row, column].Y, SquareSize, SquareSize);
                        }
                        break;
                }
            }
        }
        // Always 0, whether or not a square was hit.
        return 0;
    }
    /// <summary>
    /// Draws PieceBitmap over layers 1 and 2 at the origin. ClearOverlays does exactly the same.
    /// </summary>
    public void ResetOverlays() {
        LayerGraphics[1].DrawImage(PieceBitmap, 0, 0);
        LayerGraphics[2].DrawImage(PieceBitmap, 0, 0);
    }
    /// <summary>
    /// Draws a one-pixel line from ClickPoints[0] to the current mouse position on layer 1. Layer 1
    /// is first repainted with OverlayBitmap, so each call draws onto that image rather than
    /// directly onto the last call's output.
    /// </summary>
    public void DrawDragLine(int mouseX, int mouseY) {
        // Both points must lie right of x 20, with y strictly between 88 and 441. 441 is one past
        // the board's bottom edge at 88 + 8*44 = 440. x has no right-hand limit in this check.
        if (ClickPoints[0].X > originX && mouseX > originX && ClickPoints[0].Y > originY && ClickPoints[0].Y < 441 && mouseY > originY && mouseY < 441) {
            LayerGraphics[1].DrawImage(OverlayBitmap, 0, 0);
            LayerGraphics[1].DrawLine(DragPen, ClickPoints[0].X, ClickPoints[0].Y, mouseX, mouseY);
        }
    }
    /// <summary>
    /// Works like DrawDragLine, but draws between the two stored click points with MovePen, whose
    /// arrowhead lands at ClickPoints[1]. Afterwards ArrowBitmap is drawn onto layer 2. If either
    /// point fails the bounds check, nothing is drawn on either layer.
    /// </summary>
    public void DrawMoveArrow() {
        if (ClickPoints[0].X > originX && ClickPoints[1].X > originX && ClickPoints[0].Y > originY && ClickPoints[0].Y < 441 && ClickPoints[1].Y > originY && ClickPoints[1].Y < 441) {
            LayerGraphics[1].DrawImage(OverlayBitmap, 0, 0);
            LayerGraphics[1].DrawLine(MovePen, ClickPoints[0].X, ClickPoints[0].Y, ClickPoints[1].X, ClickPoints[1].Y);

            LayerGraphics[2].DrawImage(ArrowBitmap, 0, 0);
        }
    }
    /// <summary>
    /// Same as DrawMoveArrow, but draws the line with DottedPen.
    /// </summary>
    public void DrawDottedArrow() {
        if (ClickPoints[0].X > originX && ClickPoints[1].X > originX && ClickPoints[0].Y > originY && ClickPoints[0].Y < 441 && ClickPoints[1].Y > originY && ClickPoints[1].Y < 441) {
            LayerGraphics[1].DrawImage(OverlayBitmap, 0, 0);
            LayerGraphics[1].DrawLine(DottedPen, ClickPoints[0].X, ClickPoints[0].Y, ClickPoints[1].X, ClickPoints[1].Y);

            LayerGraphics[2].DrawImage(ArrowBitmap, 0, 0);
        }

    }

    /// <summary>
    /// Identical to ResetOverlays.
    /// </summary>
    public void ClearOverlays() {
        LayerGraphics[1].DrawImage(PieceBitmap, 0, 0);
        LayerGraphics[2].DrawImage(PieceBitmap, 0, 0);
    }
    /// <summary>
    /// Draws a 372-pixel square of the chosen bitmap, PieceBitmap for source 0 and ArrowBitmap for
    /// source 1, into PreviewBitmap and saves PreviewBitmap to path. Other source values do
    /// nothing. Any exception from drawing or saving is caught and shown in a message box, so the
    /// caller never sees it.
    /// </summary>
    public void SaveImage(string path,int source) {
        try {
            if (source == 0) {
                Graphics graphics = System.Drawing.Graphics.FromImage(PreviewBitmap);
                // DrawImage with separate destination and source rectangles scales the copy:
                // sourceRect's 372 pixels become targetRect's 250, a factor of about 0.672.
                graphics.DrawImage(PieceBitmap, targetRect, sourceRect, GraphicsUnit.Pixel);
                PreviewBitmap.Save(path);
                graphics.Dispose();
            }
            else if (source == 1) {
                Graphics graphics = System.Drawing.Graphics.FromImage(PreviewBitmap);
                graphics.DrawImage(ArrowBitmap, targetRect, sourceRect, GraphicsUnit.Pixel);
                PreviewBitmap.Save(path);
                graphics.Dispose();
            }
        }
        catch {
            // This dialog is the only sign of failure; the method returns normally either way.
            MessageBox.Show("画像を適切に保存出来ませんでした。");
        }
    }
    /// <summary>
    /// Loads the twelve piece images, precomputes every square's corners and sets up the arrow
    /// pens. Loading stops at the first file that fails. That entry and any later ones stay null,
    /// then a message box is shown and Application.Exit is called.
    /// </summary>
    public ChessBoardRenderer() {
        try {
            // A relative path passed to Image.FromFile resolves against the current working
            // directory.
            pieceImages[0, 0] = Image.FromFile("img/k_w.png");                           //　白キング
            pieceImages[0, 1] = Image.FromFile("img/q_w.png");                           //　白クイーン
            pieceImages[0, 2] = Image.FromFile("img/b_w.png");                           //　白ビショップ
            pieceImages[0, 3] = Image.FromFile("img/n_w.png");                           //　白ナイト
            pieceImages[0, 4] = Image.FromFile("img/r_w.png");                           //　白ルーク
            pieceImages[0, 5] = Image.FromFile("img/w.png");                             //　白ポーン
            pieceImages[1, 0] = Image.FromFile("img/k_b.png");                           //　黒キング
            pieceImages[1, 1] = Image.FromFile("img/q_b.png");                           //　黒クイーン
            pieceImages[1, 2] = Image.FromFile("img/b_b.png");                           //　黒ビショップ
            pieceImages[1, 3] = Image.FromFile("img/n_b.png");                           //　黒ナイト
            pieceImages[1, 4] = Image.FromFile("img/r_b.png");                           //　黒ルーク
            pieceImages[1, 5] = Image.FromFile("img/b.png");                             //　黒ポーン
        }
        catch {
            MessageBox.Show("駒画像が取得出来ませんでした。");
            Application.Exit();
        }

        // Square (row, column) spans from (20 + 44·column, 88 + 44·row) to 44 pixels further on
        // each axis. For example, row 1, column 2 runs from (108, 132) to (152, 176).
        for (int row = 0; row < 8; row++) {
            for (int column = 0; column < 8; column++) {
                topLeft[row, column] = new Point(originX + column * SquareSize, originY + row * SquareSize);
                bottomRight[row, column] = new Point(originX + SquareSize + column * SquareSize, originY + SquareSize + row * SquareSize);
            }
        }

        // An ArrowAnchor end cap puts the arrowhead at the line's end point, which is
        // ClickPoints[1] in the arrow methods.
        MovePen.EndCap = System.Drawing.Drawing2D.LineCap.ArrowAnchor;
        DottedPen.EndCap = System.Drawing.Drawing2D.LineCap.ArrowAnchor;

        // Only DottedPen gets a dash style; MovePen stays solid.
        DottedPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
    }
}
