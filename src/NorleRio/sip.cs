/*
 * Draws an on-screen key pad of rows of buttons, tracks which button is pressed, and raises
 * ButtonClick for it. ButtonRow turns a string array into KeyButtons placed left to right from its
 * Left/Top, with Space pixels between them. SIPControl paints every row's buttons, hit-tests mouse
 * downs against their bounds and redraws the pressed button directly. Callers add rows to the list
 * exposed by Rows, and Refresh or a parent change lays the existing buttons out again.
 * activeButton carries the pressed button from mouse down to click and mouse up, and it stays set
 * until the next mouse down.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;

namespace NorleRio
{
	/// <summary>
	/// Hands the pressed KeyButton to ButtonClick handlers.
	/// </summary>
	public class ButtonClickEventArgs : EventArgs
	{
		private KeyButton  button;

		public ButtonClickEventArgs(KeyButton button) 
		{
			this.button = button;
		}

		public KeyButton Button
		{
			get
			{
				return button;
			}
		}
	}
	
	public class SIPControl : Control 
	{
		public event ButtonClickEventHandler ButtonClick; 
		
		private Pen           blackPen;
		/// <summary>
		/// Holds whichever Graphics was assigned last: the bitmap one from OnResize or the paint
		/// one from OnPaint.
		/// </summary>
		private Graphics      gxOff;           // Off screen gfx
		private Bitmap        bmpOff;          // Bitmap for off scrn gfx
		private ArrayList     buttonArray;     // array of buttons
		private ArrayList     rows;
		/// <summary>
		/// Set on each mouse down, null when the press missed every button, so no click is reported
		/// then.
		/// </summary>
		private KeyButton     activeButton;

		public SIPControl() 
		{
			// Every caption is measured and drawn with this font, so changing it changes the
			// centring of every button.
			Font = new Font("Tahoma", 10, FontStyle.Bold);
			blackPen    = new Pen(Color.Black);
            buttonArray = new ArrayList();

		
			rows     = new ArrayList();

			BackColor = SystemColors.Control;
			ForeColor = SystemColors.ControlText;
		}
		
		public ArrayList Rows
		{
			get
			{
				return rows;
			}
		}
		
		protected override void OnPaint(PaintEventArgs e) 
		{
			gxOff = e.Graphics;
			gxOff.Clear(Color.White);			

			// Rows and buttons are drawn in list order, so where bounds overlap the later button
			// ends up on top.
			foreach(ButtonRow row in rows)
			{
				foreach(KeyButton button in row.Buttons)
				{
					// An unselected button with no Image gets ForeColor on BackColor. A selected
					// one with no ImageDown gets white on black, which is the same look
					// OnMouseDown draws.
					if(button.Selected==false)
					{
						if (button.Image == null)
						{
							DrawButton(button.Text, gxOff, button.Bounds, ForeColor, BackColor);
						}
						else
						{
							DrawButton(button.Text, gxOff, button.Bounds, ForeColor, button.Image);	
						}
					}
					else
					{
						if (button.ImageDown == null)
						{
							DrawButton(button.Text, gxOff, button.Bounds, Color.White, Color.Black);
						}
						else
						{
							DrawButton(button.Text, gxOff, button.Bounds, ForeColor, button.ImageDown);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Left empty so that the only background painting is OnPaint's Clear.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e) 
		{
		}
		
		protected override void OnMouseDown(MouseEventArgs e) 
		{
			base.OnMouseDown(e);
			activeButton = HitTest(e.X, e.Y);
			
			if (activeButton != null) 
			{
				activeButton.Selected = true;
				// The pressed look is drawn at once on a temporary Graphics instead of waiting for
				// a repaint, and Selected is set first so a later OnPaint draws the same state.
				using(Graphics g = CreateGraphics())
				{
					if (activeButton.ImageDown == null)
					{
						DrawButton(activeButton.Text, g, activeButton.Bounds, Color.White, Color.Black);
					}
					else
					{
						DrawButton(activeButton.Text, g, activeButton.Bounds, ForeColor, activeButton.ImageDown);
					}
				}
			}
		}

		protected override void OnDoubleClick(System.EventArgs e)
		{
			// A double-click goes through the same path as a click, so handlers see the button
			// again.
			if (activeButton != null) 
				OnButtonClick(this, new ButtonClickEventArgs(activeButton));
		}
		protected override void OnClick(System.EventArgs e)
		{
			if (activeButton != null) 
				OnButtonClick(this, new ButtonClickEventArgs(activeButton));
		}
		
		protected override void OnMouseUp(MouseEventArgs e) 
		{
			base.OnMouseUp(e);
			
			if (activeButton != null) 
			{
					// The normal look is restored, but activeButton is not cleared, so the
					// following click still reports this button.
					activeButton.Selected = false;
					using(Graphics g = CreateGraphics())
					{
						if (activeButton.Image == null)
						{
							DrawButton(activeButton.Text, g, activeButton.Bounds, ForeColor, BackColor);
						}
						else
						{
							DrawButton(activeButton.Text, g, activeButton.Bounds, ForeColor, activeButton.Image);
						}
					}
			}
		}
		
		protected override void OnResize(EventArgs e) 
		{
			// Create the off screen drawing area
			if ((this.Width > 0) && (this.Height > 0)) 
			{
				if (gxOff != null) gxOff.Dispose();
				if (bmpOff != null) bmpOff.Dispose();
				bmpOff = new Bitmap(this.Width, this.Height);
				gxOff  = Graphics.FromImage(bmpOff);
			}

			base.OnResize(e);
		}

		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged (e);
			if(this.Parent != null)
			{
				foreach(ButtonRow row in rows)
				{
					// Repositions existing buttons only; their sizes and images are kept.
					row.InitButtons();
				}	
			}
		}
		
		public new void Refresh()
		{
			foreach(ButtonRow row in rows)
				row.InitButtons();
			base.Refresh ();
		}

		protected virtual void OnButtonClick(object sender, ButtonClickEventArgs e)
		{
			if(ButtonClick != null)
				ButtonClick(sender, e);
		}
		
		/// <summary>
		/// Returns the first button, in row then button order, whose bounds hold the point.
		/// Rectangle.Contains excludes the right and bottom edges, so with 20-wide buttons and
		/// space 1, x=20 lies in the gap and hits nothing.
		/// </summary>
		private KeyButton HitTest(int X, int Y) 
		{
			KeyButton res = null;
			foreach(ButtonRow row in rows)
			{
				foreach(KeyButton button in row.Buttons)
				{
					if(button.Bounds.Contains(X, Y))
					{
						res = button;
						break;
					}
				}
				if(res != null)
					break;
			}
			return res;
		}
		
		private void DrawButton(string text, Graphics gx, Rectangle rc, Color foreColor, Image image) 
		{
			Brush br = new SolidBrush(foreColor);
			// The image is drawn at its own size from the top-left corner, not scaled to rc.
			gx.DrawImage(image, rc.Left, rc.Top);
			SizeF textBounds = gx.MeasureString(text, Font);
			// The cast comes before the halving. With a 20-wide rect and text 12.4 wide: (int)7.6
			// = 7, and 7/2 = 3, so x = Left+3. Text wider than the rect gives a negative offset.
			int x = rc.Left + (int)(rc.Width - textBounds.Width) / 2;
			int y = rc.Top + (int)(rc.Height - textBounds.Height) / 2;
			gx.DrawString(text, Font, br, x, y);
			br.Dispose();
		}
		
		private void DrawButton(string text, Graphics gx, Rectangle rc, Color foreColor, Color backColor) 
		{
			Brush backBrush = new SolidBrush(backColor);			
			Brush foreBrush = new SolidBrush(foreColor);
			gx.FillRectangle(backBrush, rc);
			SizeF textBounds = gx.MeasureString(text, Font);
			int x = rc.Left + (int)(rc.Width - textBounds.Width) / 2;
			int y = rc.Top + (int)(rc.Height - textBounds.Height) / 2;
			gx.DrawString(text, Font, foreBrush, x, y);
			// The border is drawn last, over the fill, on the colour variant only.
			gx.DrawRectangle(blackPen, rc);
			backBrush.Dispose();
			foreBrush.Dispose();
		}
	}
	
	public class ButtonRow
	{
		private int      left;
		private int      top;
		private string[] data;
		private ArrayList  buttons;
		private int      buttonWidth;
		private int      buttonHeight;
		private int      space;
		
		public ButtonRow(string[] data, int left, int top)
		{
			buttons     = new ArrayList();
			this.data   = data;
			this.left   = left;
			this.top    = top;
			// Defaults for buttons built from data: 20 by 20 with a 1-pixel gap.
			buttonWidth = 20;
			buttonHeight =20;
			space = 1;
			InitButtons();
		}
		
		public void Add(string text)
		{
			// Copies the strings into an array one longer and rebuilds every button. {"a","b"}
			// plus "c" gives three fresh buttons at Left, Left+21 and Left+42, and any images or
			// sizes set earlier are lost.
			string [] newdata = new string[data.Length+1];
			Array.Copy(data, 0, newdata, 0, data.Length);
			newdata[data.Length] = text;
			data = null;
			data = newdata;
			buttons.Clear();
			InitButtons();
		}
		
		internal void InitButtons()
		{
			int x = left;
			int y = top;
			
			if(data != null)
			{
				// An empty list builds one button per string at the default size, with Index set
				// to its array position. Otherwise the existing buttons keep their own Width and
				// Height and are only moved.
				if(buttons.Count == 0)
				{
					for(int i=0; i<data.Length; i++)
					{
						Rectangle rect = new Rectangle(x, y, buttonWidth, buttonHeight);
						KeyButton button = new KeyButton(data[i].ToString(), rect, i);
						x += buttonWidth + space;
						buttons.Add(button);
					}
				}
				else
				{
					foreach(KeyButton button in buttons)
					{
						button.Bounds = new Rectangle(x, y, button.Width, button.Height);
						// A 30-wide image button followed by another puts the second at x+31.
						x += button.Width + space;
					}
				}
			}
		}
		
		public int Space
		{
			get
			{
				return space;
			}
			set
			{
				// Only a real change rebuilds, and the rebuild replaces the buttons, dropping
				// their images.
				if(space != value)
				{
					space = value;
					buttons.Clear();
					InitButtons();
				}
			}
		}

		public int ButtonWidth
		{
			get
			{
				return buttonWidth;
			}
			set
			{
				if(buttonWidth != value)
				{
					buttonWidth = value;
					buttons.Clear();
					InitButtons();
				}
			}
		}
		
		public int ButtonHeight
		{
			get
			{
				return buttonHeight;
			}
			set
			{
				if(buttonHeight != value)
				{
					buttonHeight = value;
					buttons.Clear();
					InitButtons();
				}
			}
		}
		
		public ArrayList Buttons 
		{
			get 
			{
				return buttons;
			}
		}

		public string[] Data 
		{
			get 
			{
				return data;
			}
			// Does not rebuild; the buttons keep their old text until something clears the list.
			set 
			{
				data = value;
			}
		}
		
		public int Left 
		{
			get 
			{
				return left;
			}
			// Takes effect only at the next InitButtons, for example from SIPControl.Refresh.
			set 
			{
				left = value;
			}
		}
					
		public int Top	
		{
			get 
			{
				return top;
			}
			
			set 
			{
				top = value;
			}
		}
	}
	
	/// <summary>
	/// Keeps its geometry as four separate integers, which Bounds reads and writes.
	/// </summary>
	public class KeyButton
	{
		private Rectangle bounds;
		private bool      selected;
		private string    text;
		private int       left;
		private int       top;
		private int       width;
		private int       height;
		private int       index;
		private Image     image;
		private Image     imageDown;

		public KeyButton(string text, Rectangle rc, int index)
		{
			selected  = false;
			Bounds     = rc;
			this.text = text;
			this.index = index;
		}

		public int Index
		{
			get
			{
				return index;
			}
		}

		public Image Image
		{
			get
			{
				return image;
			}

			// A non-null image sets the button's size to the image's, which InitButtons then keeps
			// when laying out. A null image leaves the size unchanged.
			set
			{
				image = value;
				if(image != null)
				{
					width = image.Width;
					height = image.Height;
				}
			}
		}
		public Image ImageDown
		{
			get
			{
				return imageDown;
			}

			set
			{
				imageDown = value;
			}
		}
		
		public int Top
		{
			get
			{
				return top;
			}

			set
			{
				top = value;
			}
		}
		
		public int Left
		{
			get
			{
				return left;
			}

			set
			{
				left = value;
			}
		}
		
		public int Width
		{
			get
			{
				return width;
			}

			set
			{
				width = value;
			}
		}
		
		public int Height
		{
			get
			{
				return height;
			}

			set
			{
				height = value;
			}
		}
		
		public Rectangle Bounds
		{
			get
			{
				// Built from the four integers on each read, so changes through Left, Top, Width
				// or Height show here.
				return new Rectangle(left, top, width, height);
			}
			
			set
			{
				bounds = value;
				// Rectangle.Empty is ignored, leaving the previous geometry, which is all zeros
				// for a new button.
				if(bounds != Rectangle.Empty)
				{
					left = bounds.Left;
					top = bounds.Top;
					width = bounds.Width;
					height = bounds.Height;
				}
			}
		}

		public string Text 
		{
			get 
			{
				return text;
			}
			
			set 
			{
				text = value;
			}
		}

		public bool Selected 
		{
			get 
			{
				return selected;
			}
			
			set 
			{
				selected = value;
			}
		}
	}
}
