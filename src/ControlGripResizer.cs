/*
 * Lets the user resize the selected design element on the label designer area by dragging one of
 * eight small grips around it, or move it by dragging its body. A click on a wired element makes
 * it the selection: its mouse handlers are attached, the grips are placed around it and shown, and
 * its properties go to the property grid through a proxy chosen by element type. Grip and body
 * handlers share the dragging flag and the start values set by the MouseDown that begins a drag. A
 * MouseUp puts the grips back around the new bounds.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using static ObteDex.Enums;

namespace ObteDex
{
  public class ControlGripResizer
  {
    /// <summary>
    /// Grip edge length in pixels; MoveHandles also offsets the grips by it so each one straddles
    /// an edge of the element.
    /// </summary>
    private const int BOX_SIZE = 8;
    /// <summary>
    /// Smallest width or height a grip drag can produce.
    /// </summary>
    private const int MIN_SIZE = 20;

    private Color BOX_COLOR = Color.White;

    public GUIDesigner designer;

    private ForLabDesigner frm;
    private ControlOsnova m_control;
    /// <summary>
    /// Grips are indexed clockwise from the top-left corner: 0 top-left, 1 top, 2 top-right, 3
    /// right, 4 bottom-right, 5 bottom, 6 bottom-left, 7 left. The same index picks the cursor, the
    /// position in MoveHandles and the branch in lbl_MouseMove.
    /// </summary>
    private System.Windows.Forms.Label[] lbl = new System.Windows.Forms.Label[8];
    private System.Windows.Forms.Cursor[] arrArrow = new System.Windows.Forms.Cursor[8];

    /// <summary>
    /// Element bounds when a grip drag began; lbl_MouseMove computes each new edge from these.
    /// </summary>
    private int startl;
    private int startt;
    private int startw;
    private int starth;
    private int startx;
    private int starty;

    /// <summary>
    /// Set by a MouseDown on a grip or the element and cleared on MouseUp; moves do nothing while
    /// it is false.
    /// </summary>
    private bool dragging;
    private Cursor oldCursor;

    public ControlOsnova Control
    {
      get { return m_control; }
      set { m_control = value; }
    }

    public ControlGripResizer(ForLabDesigner pfrm)
    {
      arrArrow[0] = Cursors.SizeNWSE;
      arrArrow[1] = Cursors.SizeNS;
      arrArrow[2] = Cursors.SizeNESW;
      arrArrow[3] = Cursors.SizeWE;
      arrArrow[4] = Cursors.SizeNWSE;
      arrArrow[5] = Cursors.SizeNS;
      arrArrow[6] = Cursors.SizeNESW;
      arrArrow[7] = Cursors.SizeWE;

      frm = pfrm;
      for (int i = 0; i < 8; i++)
      {
        lbl[i] = new System.Windows.Forms.Label();
        // TabIndex carries the grip index that lbl_MouseMove switches on, so it has to equal i.
        lbl[i].TabIndex = i;
        lbl[i].FlatStyle = FlatStyle.Flat;
        lbl[i].BorderStyle = BorderStyle.FixedSingle;
        lbl[i].BackColor = BOX_COLOR;
        lbl[i].Cursor = arrArrow[i];
        lbl[i].Text = "";
        lbl[i].Name = "GripResizer" + i + arrArrow[i].ToString();

        lbl[i].MouseDown += new MouseEventHandler(this.lbl_MouseDown);
        lbl[i].MouseMove += new MouseEventHandler(this.lbl_MouseMove);
        lbl[i].MouseUp += new MouseEventHandler(this.lbl_MouseUp);

        frm.LabelDesignerArea.Controls.Add(lbl[i]);
        frm.LabelDesignerArea.Controls.SetChildIndex(lbl[i], 50 + i);
        // Grips start hidden at the back; ShowHandles brings them in front of the elements.
        lbl[i].SendToBack();

        lbl[i].Visible = false;
      }
    } // ControlGripResizer()

    /// <summary>
    /// SelectControl casts the sender to ControlOsnova, so only such elements should be wired here.
    /// </summary>
    public void WireControl(System.Windows.Forms.Control ctl)
    {
      ctl.Click += new EventHandler(this.SelectControl);
    }

    public void SelectControl(object sender, EventArgs e)
    {
      // Detaching the previous selection's handlers keeps it from moving on later drags; removing
      // with a new delegate works because delegates compare by target and method, so reselecting
      // the same element doesn't subscribe it twice.
      if (m_control != null)
      {
        m_control.Cursor = oldCursor;
        m_control.MouseDown -= new MouseEventHandler(ctl_MouseDown);
        m_control.MouseMove -= new MouseEventHandler(ctl_MouseMove);
        m_control.MouseUp -= new MouseEventHandler(ctl_MouseUp);
        m_control = null;
      }

      m_control = (ControlOsnova)sender;
      m_control.MouseDown += new MouseEventHandler(ctl_MouseDown);
      m_control.MouseMove += new MouseEventHandler(ctl_MouseMove);
      m_control.MouseUp += new MouseEventHandler(ctl_MouseUp);
      MoveHandles();
      ShowHandles();
      // Saved after the previous cursor is restored, so reselecting the same element stores its
      // own cursor and not SizeAll.
      oldCursor = m_control.Cursor;
      m_control.Cursor = Cursors.SizeAll;

      ShowObjectProperties();
    } //  SelectControl(...)

    private void ShowObjectProperties()
    {
      if (m_control == null) return;

      if (m_control is DrawingElementText)
      {
        frm.propertyGrid.SelectedObject = new ControlProxyText(m_control);
      }
      else
        if (m_control is DrawingElementBarcode)
      {
        // Setting AdjustBarcodeSize again locks or unlocks Magnification and XDimension for this
        // barcode, as their ReadOnly flag is shared by every barcode proxy.
        frm.propertyGrid.SelectedObject = new ControlProxyBarcode(m_control) { AdjustBarcodeSize = m_control.AdjustBarcodeSize };
      }
      else
        if (m_control is DrawingElementImage)
      {
        frm.propertyGrid.SelectedObject = new ControlProxyImage(m_control);
      }
      else if (m_control is DrawingElementGeometryShape)
      {
        // These tests aren't chained: the else after the Star test pairs only with it, so a round
        // rectangle, arc, pie or line fails both and keeps the proxy set above. A shape type not
        // listed leaves the grid's object unchanged.
        if (m_control.GeometryShapeType == GeometryShape.GeometryShapeRoundRectangle)
        {
          frm.propertyGrid.SelectedObject = new ControlProxyGeometryShapeRoundRect(m_control);
        }
        if (m_control.GeometryShapeType == GeometryShape.GeometryShapeArc
          || m_control.GeometryShapeType == GeometryShape.GeometryShapePie)
        {
          frm.propertyGrid.SelectedObject = new ControlProxyGeometryShapeArcPie(m_control);
        }
        if (m_control.GeometryShapeType == GeometryShape.GeometryShapeLine)
        {
          frm.propertyGrid.SelectedObject = new ControlProxyGeometryShape(m_control);
        }
        if (m_control.GeometryShapeType == GeometryShape.GeometryShapeStar)
        {
          frm.propertyGrid.SelectedObject = new ControlProxyGeometryShapeStar(m_control);
        }
        else if (m_control.GeometryShapeType == GeometryShape.GeometryShapeRectangle ||
          m_control.GeometryShapeType == GeometryShape.GeometryShapeEllipse ||
          m_control.GeometryShapeType == GeometryShape.GeometryShapeTriangle ||
          m_control.GeometryShapeType == GeometryShape.GeometryShapeHeagon)
        {
          frm.propertyGrid.SelectedObject = new ControlProxyGeometryShapeEx(m_control);
        }
      }

      frm.DesignElementSelectionChanged(true);
    }

    /// <summary>
    /// The element stays the selection, with its mouse handlers attached.
    /// </summary>
    public void Remove()
    {
      if (m_control != null)
      {
        HideHandles();
        m_control.Cursor = oldCursor;
      }
      frm.DesignElementSelectionChanged(false);
    }

    public void ShowHandles()
    {
      if (m_control != null)
      {
        for (int i = 0; i < 8; i++)
        {
          lbl[i].BringToFront();
          lbl[i].Visible = true;
        }
      }
    }

    private void HideHandles()
    {
      if (m_control != null)
      {
        m_control.Drag = false;
      }
      for (int i = 0; i < 8; i++)
      {
        lbl[i].SendToBack();
        lbl[i].Visible = false;
      }
    }

    /// <summary>
    /// Unlike SelectControl, this doesn't move the mouse handlers or the cursor to the new element.
    /// </summary>
    public void MoveHandles(ControlOsnova ctrl)
    {
      m_control = ctrl;
      MoveHandles();
    }

    /// <summary>
    /// Needs m_control set. Example: Left 100, Top 50, 200 by 100 gives boxLeft 92, boxTop 42,
    /// boxWidth 208, boxHeight 108; grip 0 lands at (96, 46), grip 1 at x 196, grip 4 at (296,
    /// 146), so each 8-pixel grip is centred on (100, 50), x 200 and (300, 150).
    /// </summary>
    private void MoveHandles()
    {
      int boxLeft = m_control.Left - BOX_SIZE;
      int boxTop = m_control.Top - BOX_SIZE;
      int boxWidth = m_control.Width + BOX_SIZE;
      int boxHeight = m_control.Height + BOX_SIZE;
      int offset = 4;

      int[] arr_x = new int[8];
      int[] arr_y = new int[8];
      arr_x[0] = boxLeft + offset;
      arr_x[1] = boxLeft + boxWidth / 2;
      arr_x[2] = boxLeft + boxWidth - offset;
      arr_x[3] = boxLeft + boxWidth - offset;
      arr_x[4] = boxLeft + boxWidth - offset;
      arr_x[5] = boxLeft + boxWidth / 2;
      arr_x[6] = boxLeft + offset;
      arr_x[7] = boxLeft + offset;

      arr_y[0] = boxTop + offset;
      arr_y[1] = boxTop + offset;
      arr_y[2] = boxTop + offset;
      arr_y[3] = boxTop + boxHeight / 2;
      arr_y[4] = boxTop + boxHeight - offset;
      arr_y[5] = boxTop + boxHeight - offset;
      arr_y[6] = boxTop + boxHeight - offset;
      arr_y[7] = boxTop + boxHeight / 2;

      for (int i = 0; i < 8; i++)
      {
        lbl[i].SetBounds(arr_x[i], arr_y[i], BOX_SIZE, BOX_SIZE);
      }
    } // MoveHandles()

    #region Control event handlers

    private void lbl_MouseDown(object sender, MouseEventArgs e)
    {
      if (m_control == null) return;

      if (m_control != null)
      {
        m_control.Drag = true;
      }

      dragging = true;
      startl = m_control.Left;
      startt = m_control.Top;
      startw = m_control.Width;
      starth = m_control.Height;
      // Handles stay visible while resizing (Mono drops the mouse capture of a hidden grip);
      // lbl_MouseUp repositions them.
    }

    private void lbl_MouseMove(object sender, MouseEventArgs e)
    {
      if (m_control == null) return;

      // Starting from the current bounds lets each grip change only its own edges.
      int left = m_control.Left;
      int width = m_control.Width;
      int top = m_control.Top;
      int height = m_control.Height;

      if (m_control != null)
      {
        m_control.Drag = true;
      }

      if (dragging)
      {
        // e is in the grip's coordinates and the grip stays put until MouseUp, so e.X and e.Y
        // measure how far the pointer has moved from the grip's origin.
        switch (((Label)sender).TabIndex)
      {
        case 0:
          // The left edge follows the pointer but stops MIN_SIZE short of the right edge. Example:
          // startl 100, startw 200: e.X -30 gives left 70, width 230; e.X 190 gives 290, clipped
          // to 280 with width 20.
          left = startl + e.X < startl + startw - MIN_SIZE ? startl + e.X : startl + startw - MIN_SIZE;
          top = startt + e.Y < startt + starth - MIN_SIZE ? startt + e.Y : startt + starth - MIN_SIZE;
          // Width and height are taken from the new left and top, snapped as below, so the right
          // and bottom edges stay where the drag started.
          width = startl + startw - (left < -10 ? 0 : left);
          height = startt + starth - (top < -10 ? 0 : top);
          break;
        case 1:
          top = startt + e.Y < startt + starth - MIN_SIZE ? startt + e.Y : startt + starth - MIN_SIZE;
          height = startt + starth - (top < -10 ? 0 : top);
          break;
        case 2:
          width = startw + e.X > MIN_SIZE ? startw + e.X : MIN_SIZE;
          top = startt + e.Y < startt + starth - MIN_SIZE ? startt + e.Y : startt + starth - MIN_SIZE;
          height = startt + starth - (top < -10 ? 0 : top);
          break;
        case 3:
          width = startw + e.X > MIN_SIZE ? startw + e.X : MIN_SIZE;
          break;
        case 4:
          width = startw + e.X > MIN_SIZE ? startw + e.X : MIN_SIZE;
          height = starth + e.Y > MIN_SIZE ? starth + e.Y : MIN_SIZE;
          break;
        case 5:
          height = starth + e.Y > MIN_SIZE ? starth + e.Y : MIN_SIZE;
          break;
        case 6:
          left = startl + e.X < startl + startw - MIN_SIZE ? startl + e.X : startl + startw - MIN_SIZE;
          width = startl + startw - (left < -10 ? 0 : left);
          height = starth + e.Y > MIN_SIZE ? starth + e.Y : MIN_SIZE;
          break;
        case 7:
          left = startl + e.X < startl + startw - MIN_SIZE ? startl + e.X : startl + startw - MIN_SIZE;
          width = startl + startw - (left < -10 ? 0 : left);
          break;
      }
      // Only values below -10 snap to 0. Example: left -15 becomes 0 with width startl + startw,
      // while -5 stays -5.
      left = left < -10 ? 0 : left;
      top = top < -10 ? 0 : top;
        m_control.SetBounds(left, top, width, height);
      }
    }

    public void lbl_MouseUp(object sender, MouseEventArgs e)
    {
      if (m_control == null) return;

      dragging = false;
      if (m_control != null)
      {
        m_control.Drag = dragging;
      }
      // The proxy is rebuilt so the grid shows the new size.
      MoveHandles();
      ShowHandles();
      if (m_control != null)
      {
        ShowObjectProperties();
        m_control.Invalidate();
        m_control.Refresh();
      }
    }

    public void ctl_MouseDown(object sender, MouseEventArgs e)
    {
      if (m_control == null) return;

      dragging = true;
      startx = e.X;
      starty = e.Y;
      // This also clears the element's Drag flag, which grip drags set.
      HideHandles();
    }

    private void ctl_MouseMove(object sender, MouseEventArgs e)
    {
      if (m_control == null || m_control.Parent == null) return;

      if (dragging)
      {
        // e is relative to the element, which moves with each step, so e.X - startx is the
        // distance moved since the last event.
        int left = m_control.Left + e.X - startx;
        int top = m_control.Top + e.Y - starty;
        int width = m_control.Width;
        int height = m_control.Height;

        // Example: in a parent 400 wide, an element 200 wide at left 250 snaps to 200; a negative
        // left snaps to 0.
        left = left < 0 ? 0 : left + width > m_control.Parent.ClientRectangle.Width ? m_control.Parent.ClientRectangle.Width - width : left;
        top = top < 0 ? 0 : top + height > m_control.Parent.ClientRectangle.Height ? m_control.Parent.ClientRectangle.Height - height : top;

        m_control.Left = left;
        m_control.Top = top;
      }
    }

    private void ctl_MouseUp(object sender, MouseEventArgs e)
    {
      // Cleared before the early return so no later move continues the drag.
      dragging = false;
      // Mono delivers the MouseUp of a right click after the context menu's command, which may
      // have taken the element off the surface: its grips then stay hidden.
      if (m_control == null || m_control.Parent == null) return;

      MoveHandles();
      ShowHandles();
    }

    #endregion
  }
}
