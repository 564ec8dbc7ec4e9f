namespace IxreLio;

using System.Drawing.Drawing2D;

public class RoundedPanel : Panel
{
    #region Data

    private float _thickness = 5f;
    Pen _pen;

    public float Thickness
    {
        get { return _thickness; }
        set { _thickness = value; _pen = new Pen(_borderColor, Thickness); this.Invalidate(); }
    }

    private Color _borderColor = Color.White;

    public Color BorderColor
    {
        get { return _borderColor; }
        set { _borderColor = value; _pen = new Pen(_borderColor, Thickness); this.Invalidate(); }
    }

    private int _radius = 20;

    public int Radius
    {
        get { return _radius; }
        set { _radius = value; this.Invalidate(); }
    }
    #endregion

    public RoundedPanel() : base()
    {
        _pen = new Pen(BorderColor, Thickness);

        DoubleBuffered = true;
    }

    Rectangle GetUpper(int radius)
    {
        return new Rectangle(0, 0, ClientRectangle.Width, radius);
    }

    Rectangle GetLower(int radius)
    {
        return new Rectangle(Width - radius, Height - radius, ClientRectangle.Width, radius);
    }

    void ExtendedDraw(PaintEventArgs e)
    {
        e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

        GraphicsPath path = new GraphicsPath();

        path.StartFigure();

        path.AddArc(GetUpper(Radius), 180, 180);

        path.AddLine(ClientRectangle.Width, this.Radius / 2, ClientRectangle.Width, this.ClientRectangle.Height - this.Radius / 2);

        path.AddArc(GetLower(this.Radius), 0, 180);

        path.AddLine(1, this.Height - this.Radius / 2, 1, Radius / 2);

        path.CloseFigure();

        this.Region = new Region(path);
    }


    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);

        ExtendedDraw(e);
    }

    public void Init()
    {
        BorderColor = BackColor;
        Radius = Width;
    }
}
