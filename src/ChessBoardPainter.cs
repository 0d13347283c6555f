  /*
   * Runs a Windows Forms window for drawing chess diagrams. In piece mode the user places pieces
   * on a board, in arrow mode they draw solid and dotted arrows, and the picture can be saved as
   * PNG. All drawing goes through a ChessBoardRenderer held in Board, which is created on the
   * first paint. The mouse, button and menu handlers change the renderer's state and then call
   * Invalidate, so OnPaint copies the renderer's bitmap for the current Mode. Mode (0 pieces, 1
   * arrows) and SelectedPiece are the shared state that decides which renderer call each click
   * makes.
   */
  using System;
  using System.Windows.Forms;
  using System.Drawing;
  using System.IO;

public class ChessBoardPainter:Form{
  protected ChessBoardRenderer Board;
  protected Bitmap PieceBitmap,ArrowBitmap,OverlayBitmap,PreviewBitmap;
  protected Graphics[] LayerGraphics=new Graphics[3];
  protected ColorDialog ColorPicker=new ColorDialog();
  protected SaveFileDialog SaveImageDialog=new SaveFileDialog();                      //画像の保存を行うダイアログ
  protected string ImageFileName="chess";
  protected MenuItem SaveImageMenuItem;
  protected Button[] ActionButtons=new Button[3];
  protected  string[] ActionLabels={"全消去","矢印消去","初期配置"};
  protected Label ModeLabel;
  protected GroupBox PieceGroup;
  protected RadioButton[,] PieceRadioButtons=new RadioButton[2,6];
  protected string[] PieceNames={"キング","クイーン","ビショップ","ナイト","ルーク","ポーン"};
  /// <summary>
  /// Only element 0 is used; it stays true until the first OnPaint builds Board, so Board is null
  /// before the form has painted once and every handler that touches it depends on that first
  /// paint.
  /// </summary>
  protected bool[] IsInitPending={true};
  /// <summary>
  /// 0 is piece mode and 1 is arrow mode; ToggleMode only ever switches between these two values.
  /// </summary>
  protected int Mode=0;
  /// <summary>
  /// Index into PieceNames, from 0 (キング) to 5 (ポーン), kept in step with the checked radio button by
  /// OnPieceSelected.
  /// </summary>
  protected int SelectedPiece;
  /// <summary>
  /// Set on mouse-down in arrow mode and cleared on a left or right release; while it is set, mouse
  /// moves feed the renderer's drag line.
  /// </summary>
  protected bool IsDragging;
  protected int[] PieceCounts;

  public ChessBoardPainter(){
    // Double buffering keeps the frequent Invalidate calls made during arrow drags from
    // flickering.
    this.SetStyle(ControlStyles.UserPaint|ControlStyles.AllPaintingInWmPaint|ControlStyles.DoubleBuffer,true);
    PieceBitmap=new Bitmap(372,460);
    ArrowBitmap=new Bitmap(372,460);
    OverlayBitmap=new Bitmap(372,460);
    PreviewBitmap=new Bitmap(250,250);
    LayerGraphics[0]=Graphics.FromImage(PieceBitmap);
    LayerGraphics[1]=Graphics.FromImage(ArrowBitmap);
    LayerGraphics[2]=Graphics.FromImage(OverlayBitmap);
    this.MouseDown+=new MouseEventHandler(OnBoardMouseDown);
    this.MouseUp+=new MouseEventHandler(OnBoardMouseUp);
    this.MouseMove+=new MouseEventHandler(OnBoardMouseMove);

//t menu set
    Menu=new MainMenu();
    MenuItem menuItem=new MenuItem("ファイル(&F)");
    menuItem.Popup+=OnFileMenuPopup;
    Menu.MenuItems.Add(menuItem);
    // Index of the top-level menu just added, so the following submenu items attach to it.
    int menuIndex=Menu.MenuItems.Count-1;
    SaveImageMenuItem=new MenuItem("名前を付けて画像...");
    SaveImageMenuItem.Click+=SaveImage;
    SaveImageMenuItem.Shortcut=Shortcut.CtrlS;
    Menu.MenuItems[menuIndex].MenuItems.Add(SaveImageMenuItem);
    menuItem=new MenuItem("モード(&M)");
    Menu.MenuItems.Add(menuItem);
    menuIndex=Menu.MenuItems.Count-1;
    menuItem=new MenuItem("モードを変更");
    menuItem.Click+=ToggleMode;
    menuItem.Shortcut=Shortcut.CtrlM;
    Menu.MenuItems[menuIndex].MenuItems.Add(menuItem);
    menuItem=new MenuItem("色の変更(&C)");
    Menu.MenuItems.Add(menuItem);
    menuIndex=Menu.MenuItems.Count-1;
    menuItem=new MenuItem("ボードの白マスを変更");
    menuItem.Click+=ChooseWhiteSquareColor;
    menuItem.Shortcut=Shortcut.CtrlW;
    Menu.MenuItems[menuIndex].MenuItems.Add(menuItem);
    menuItem=new MenuItem("ボードの黒マスを変更");
    menuItem.Click+=ChooseBlackSquareColor;
    menuItem.Shortcut=Shortcut.CtrlB;
    Menu.MenuItems[menuIndex].MenuItems.Add(menuItem);
    menuItem=new MenuItem("-");
    Menu.MenuItems[menuIndex].MenuItems.Add(menuItem);
    menuItem=new MenuItem("矢印を変更");
    menuItem.Click+=ChooseArrowColor;
    menuItem.Shortcut=Shortcut.CtrlA;
    Menu.MenuItems[menuIndex].MenuItems.Add(menuItem);
    menuItem=new MenuItem("点線矢印を変更");
    menuItem.Click+=ChooseDottedArrowColor;
    menuItem.Shortcut=Shortcut.CtrlD;
    Menu.MenuItems[menuIndex].MenuItems.Add(menuItem);
    menuItem=new MenuItem("ヘルプ(&H)");
    Menu.MenuItems.Add(menuItem);
    menuIndex=Menu.MenuItems.Count-1;
    menuItem=new MenuItem("使い方");
    menuItem.Click+=ShowUsageHelp;
    menuItem.Shortcut=Shortcut.CtrlH;
    Menu.MenuItems[menuIndex].MenuItems.Add(menuItem);
    menuItem=new MenuItem("バージョン情報");
    menuItem.Click+=ShowAbout;
    menuItem.Shortcut=Shortcut.CtrlV;
    Menu.MenuItems[menuIndex].MenuItems.Add(menuItem);
//modeLabel
    ModeLabel=new Label();
    ModeLabel.Parent=this;
    ModeLabel.Text="駒モード";
    ModeLabel.Location=new Point(280,20);
    ModeLabel.AutoSize=true;
//buttonset
    for(int idx=0;idx<ActionLabels.Length;idx++){
      ActionButtons[idx]=new Button();
      ActionButtons[idx].Parent=this;
      ActionButtons[idx].Text=ActionLabels[idx];
      // Lefts are 10, 80 and 150 for indices 0 to 2, so the 70-wide buttons sit edge to edge.
      ActionButtons[idx].Location=new Point(10*(idx*7+1),8);
      ActionButtons[idx].Size=new Size(70,25);
      ActionButtons[idx].Click+=OnActionButtonClick;
    }
//groupbox
    PieceGroup=new GroupBox();
    PieceGroup.Parent=this;
    PieceGroup.Text="駒の選択";
    PieceGroup.Location=new Point(10,40);
    PieceGroup.Size=new Size(350,45);
    for(int idx=0;idx<PieceNames.Length;idx++){
      PieceRadioButtons[0,idx]=new RadioButton();
      PieceRadioButtons[0,idx].Parent=PieceGroup;
      PieceRadioButtons[0,idx].Text=PieceNames[idx];
      // Lefts step by 56 from 8 (8, 64, 120 ... 288), leaving a 1-pixel gap between the 55-wide
      // buttons and keeping the last one, which ends at 343, inside the 350-wide group.
      PieceRadioButtons[0,idx].Location=new Point(8*(idx*7+1),11);
      PieceRadioButtons[0,idx].Size=new Size(55,30);
      if(idx==0)PieceRadioButtons[0,0].Select();
      PieceRadioButtons[0,idx].CheckedChanged+=OnPieceSelected;
    }
  }
//t protected method.
  protected override void OnPaint(PaintEventArgs e){
      base.OnPaint(e);
      // The renderer is built here rather than in the constructor, exactly once, starting from a
      // board drawn with argument 0.
      if(IsInitPending[0]){
        Board=new ChessBoardRenderer();
        Board.DrawBoardWithLabels(0);
        IsInitPending[0]=false;
      }
      // Each mode shows its own renderer bitmap; any other value would paint nothing, but Mode
      // only takes 0 or 1.
      switch(Mode){
      case 0:
        e.Graphics.DrawImage(Board.PieceBitmap,0,0);
        break;
      case 1:
        e.Graphics.DrawImage(Board.ArrowBitmap,0,0);
        break;
      default:
        break;
      }

  }
  protected void OnFileMenuPopup(object sender,EventArgs e){

  }
  protected void SaveImage(object sender,EventArgs e){
    // ImageFileName starts as the bare name chess, which gives an empty directory and chess as the
    // proposed name. After a save it holds the chosen full path, so the next dialog reopens in
    // that folder with the same base name.
    SaveImageDialog.InitialDirectory=Path.GetDirectoryName(ImageFileName);
    SaveImageDialog.FileName=Path.GetFileNameWithoutExtension(ImageFileName);
    SaveImageDialog.AddExtension=true;
    SaveImageDialog.Filter="Prortable Network Graphics (*.png)|*.png";
    if(SaveImageDialog.ShowDialog()==DialogResult.OK){
      // The current Mode is handed to the renderer along with the path, so the save depends on
      // which mode is showing.
      Board.SaveImage(SaveImageDialog.FileName,Mode);ImageFileName=SaveImageDialog.FileName;
    }
  }
  protected void ToggleMode(object sender,EventArgs e){
    // Entering arrow mode resets the renderer's overlays; leaving it only triggers a repaint.
    if(Mode==0){Mode=1;ModeLabel.Text="矢印モード";Board.ResetOverlays();}else{Mode=0;ModeLabel.Text="駒モード";this.Invalidate();}
  }
  protected void ChooseWhiteSquareColor(object sender,EventArgs e){
    // A new brush replaces the old one, whereas the arrow colour handlers below change the
    // existing pen's Color in place.
    if(ColorPicker.ShowDialog()==DialogResult.OK){Board.LightSquareBrush=new SolidBrush(ColorPicker.Color);this.Invalidate();}
  }
  protected void ChooseBlackSquareColor(object sender,EventArgs e){
    if(ColorPicker.ShowDialog()==DialogResult.OK){Board.DarkSquareBrush=new SolidBrush(ColorPicker.Color);this.Invalidate();}
  }
  protected void ChooseArrowColor(object sender,EventArgs e){
    if(ColorPicker.ShowDialog()==DialogResult.OK){Board.MovePen.Color=ColorPicker.Color;this.Invalidate();}
  }
  protected void ChooseDottedArrowColor(object sender,EventArgs e){
    if(ColorPicker.ShowDialog()==DialogResult.OK){Board.DottedPen.Color=ColorPicker.Color;this.Invalidate();}
  }
  protected void ShowUsageHelp(object sender,EventArgs e){
    MessageBox.Show("駒配置モード\n左ボタン→白駒\n右ボタン→黒駒\n中央ボタン→消去\n\n矢印モード\n左ドラッグで矢印を描画\n右ドラッグで点線矢印を描画");
  }
  protected void ShowAbout(object sender,EventArgs e){
    MessageBox.Show("チェスボードペインター\nVer 0.10.0");
  }

  protected void OnPieceSelected(object sender,EventArgs e){
    // CheckedChanged fires both for the button losing its check and for the one gaining it;
    // scanning all six and keeping the checked index gives the same result either way.
    for(int index=0;index<6;index++)if(PieceRadioButtons[0,index].Checked==true){SelectedPiece=index;}
  }
    
  protected void OnBoardMouseDown(object sender,MouseEventArgs e){
    switch(Mode){
    case 0:
      // The last argument follows the help text: left (0) places a white piece, right (1) a black
      // one, and middle (2) erases the square.
      switch(e.Button){
      case MouseButtons.Left:
        Board.RedrawSquareAt(e.Location.X,e.Location.Y,SelectedPiece,0);
        break;
      case MouseButtons.Right:
        Board.RedrawSquareAt(e.Location.X,e.Location.Y,SelectedPiece,1);
        break;
      case MouseButtons.Middle:
        Board.RedrawSquareAt(e.Location.X,e.Location.Y,SelectedPiece,2);
        break;
      }
      break;
    case 1:
      // The press point becomes the arrow's start; the end point is filled in on release.
      Board.ClickPoints[0].X=e.Location.X;
      Board.ClickPoints[0].Y=e.Location.Y;
      IsDragging=true;
      break;
    }
    this.Invalidate();
  }
  protected void OnBoardMouseUp(object sender,MouseEventArgs e){
    if(Mode==1){
      // Only left and right releases finish an arrow, left giving the solid one and right the
      // dotted one; both store the release point before drawing.
      switch(e.Button){
      case MouseButtons.Left:
        Board.ClickPoints[1].X=e.Location.X;
        Board.ClickPoints[1].Y=e.Location.Y;
        Board.DrawMoveArrow();
        IsDragging=false;
        break;
      case MouseButtons.Right:
        Board.ClickPoints[1].X=e.Location.X;
        Board.ClickPoints[1].Y=e.Location.Y;
        Board.DrawDottedArrow();
        IsDragging=false;
        break;
      default:
        break;
      }
    }
    this.Invalidate();
  }

  protected void OnBoardMouseMove(object sender,MouseEventArgs e){
    // Each move while dragging passes the cursor position to the renderer and repaints.
    if(IsDragging==true){Board.DrawDragLine(e.X,e.Y);this.Invalidate();}
  }

  protected void OnActionButtonClick(object sender,EventArgs e){
    Button button=(Button)sender;
    // Buttons are told apart by reference against ActionButtons, in the order of ActionLabels:
    // clear all, clear arrows, starting position.
    if(button==ActionButtons[0]){
      if(Mode==0){
        Board.DrawBoardWithLabels(0);
      }else{
        // In arrow mode the call with 0 runs first and a second call with arguments 1 and 2
        // follows; piece mode makes only the first call.
        Board.DrawBoardWithLabels(0);
        Board.DrawBoardWithLabels(1,2);
      }
    }
    else if(button==ActionButtons[1]){
      // Clearing arrows does nothing in piece mode.
      if(Mode==1){
        Board.ClearOverlays();
      }
    }
    else if(button==ActionButtons[2]){
      if(Mode==0){
        Board.DrawStartingPosition(0);
      }else{
        // The same pattern as clearing: arrow mode sets up the starting position with 0, then
        // again with 1 and 2.
        Board.DrawStartingPosition(0);
        Board.DrawStartingPosition(1,2);
      }
    }
  this.Invalidate();
  }
  [STAThread]
  static void Main(){
    Form form=new ChessBoardPainter();
    form.Text="チェスボードペインター Ver0.10.0";
    // The client area matches the 372 by 460 bitmaps, and the fixed border and disabled maximize
    // box keep it at that size.
    form.ClientSize=new Size(372,460);
    form.MaximizeBox=false;
    form.FormBorderStyle=FormBorderStyle.FixedSingle;
    Application.Run(form);
  }
}
