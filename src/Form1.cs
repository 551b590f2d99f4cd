using System.Windows.Forms;

namespace Chess
{
    using ChessGame;
    using Engines;
    using GUI;

    public partial class Form1 : Form
    {
        Drawer d;
        Game g;
        ClickHandler handler;

        public Form1()
        {
            InitializeComponent();
            d = new Drawer(mainScreen, 56, System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "img", "pieces"));
            HumanPlayer hu = new HumanPlayer("hrac");
            RookieEngine p1 = new RookieEngine("rookie2", 2);
            RookieEngine p2 = new RookieEngine("rookie3", 3);
            DummyEngine p3 = new DummyEngine("dummy", 2);
            RandomEngine p4 = new RandomEngine("random");
            // Argument order sets which player is which side. Here the engine of depth 3 faces the
            // human; the other players are built but not used.
            g = new Game(p2, hu);

            g.setLabels(null, null);
            g.setListViews(listView2, listView1);
            g.addDrawer(d);
            // The handler and the drawer work on g.pos, which the game thread changes while UI
            // clicks read it.
            handler = new ClickHandler(g.pos, d);
            hu.setHandler(handler);
        }

        private void Form1_Load(object sender, System.EventArgs e)
        {
            // The game runs on a background thread so the window stays responsive. Any UI updates
            // from that thread must be made through the controls' own invocation, so it starts
            // once the window has its handle.
            System.Threading.Thread gameThread = new System.Threading.Thread(g.start);
            gameThread.IsBackground = true;
            gameThread.Start();
        }

        private void mainScreen_MouseClick(object sender, MouseEventArgs e)
        {
            handler.click(e.X, e.Y);
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Stops the game loop so the background thread can end when the window closes.
            g.end();             
        }
    }
}
