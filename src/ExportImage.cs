/*
 * Captures the main scroll panel as a bitmap and writes it to a PNG, JPEG, BMP or PDF file or to
 * the clipboard as PNG; it can also capture a screen rectangle the user selects over the panel.
 * The constructor takes the panel, file dialog and project pointer from GCM.mf and leaves them
 * null when a check fails, and each export entry point then returns without acting. Full-panel
 * exports back up the panel state, prepare the panel, check the memory needed, capture by
 * scrolling tile by tile, and restore the panel in a finally block. Crop exports convert the
 * selection to panel coordinates once and later copy that area straight from the screen without
 * touching the panel state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

internal partial class ExportImage : IDisposable
{
    /// <summary>
    /// Same panel as GCM.mf.mainScrollPanel; its Size is the full image size checked by
    /// mem_issues_expected and captured by get_panel_area_bmp.
    /// </summary>
    private Panel msp;
    /// <summary>
    /// Only tested against null here, as a guard that a project exists before any export.
    /// </summary>
    private unsafe Project* rp_ptr;
    private FileDialog fdg;
    private string fullFilePath;
    private string ext;
    /// <summary>
    /// These old* fields hold the panel layout saved by backup_main_scroll_panel_state so that
    /// restore_main_scroll_panel_state can put it back after a full-panel capture.
    /// </summary>
    private DockStyle oldDock;
    private AnchorStyles oldAnchor;
    private Size oldSize;
    private Point oldLocation;
    private Point oldScroll;
    private bool oldAutoScroll;
    private Size oldASSize;
    private ushort old_zoom;
    private bool prj_on;
    private bool prb_on;
    private bool opt_on;
    private bool val_on;
    private bool req_on;
    private bool vdg_on;
    private bool do_scale;
    private bool make_pdf;
    private Size oldClientSize;
    /// <summary>
    /// Selected area in panel client coordinates, set by get_crop_rect_panel and turned back into
    /// screen coordinates by get_screen_area_bmp at capture time.
    /// </summary>
    private Rectangle cropRectPanel;
    /// <summary>
    /// Passed as Encoder.Quality to the JPEG encoder: 85 for normal, 95 for high quality.
    /// </summary>
    private int jpegQuality;
    /// <summary>
    /// Passed as Encoder.Compression to the PNG encoder by both save_image and copy_image.
    /// </summary>
    private int pngCompression;
    private bool use_custom_paper;
    /// <summary>
    /// In hundredths of an inch, as PaperSize expects; filled by AskCustomPdfSize.
    /// </summary>
    private int customPaperWidth;
    private int customPaperHeight;

    public unsafe ExportImage()
    {
        // Each failed check shows an error and returns early, leaving the remaining fields null so
        // every entry point's null guard stops it; set_defaults and hide_stts_tooltips then do not
        // run.
        if (GCM.mf == null)
        {
            using (var msg = new AppMessageBoxError("export_image: main_form unavailable.")) { };
            GC.KeepAlive(this);
            return;
        }

        msp = GCM.mf.mainScrollPanel;
        if (msp == null)
        {
            using (var msg = new AppMessageBoxError("export_image: Panel unavailable.")) { };
            GC.KeepAlive(this);
            return;
        }

        fdg = GCM.mf.export_imageFileDialog;
        if (fdg == null)
        {
            using (var msg = new AppMessageBoxError("export_image: No FileDialog available.")) { };
            GC.KeepAlive(this);
            return;
        }

        rp_ptr = GCM.mf.rp_ptr;
        if (rp_ptr == null)
        {
            using (var msg = new AppMessageBoxError("No Project exists that can be exported.")) { };
            GC.KeepAlive(this);
            return;
        }

        // When the current panel is too large or has no valid size, the references are cleared so
        // later export calls return at once, but defaults and tooltip hiding still run below.
        if (this.mem_issues_expected())
        {
            msp = null;
            rp_ptr = null;
            fdg = null;
        }

        this.set_defaults();
        this.hide_stts_tooltips();
    }

    /// <summary>
    /// Undoes the tooltip hiding done in the constructor and drops the references, so a disposed
    /// instance cannot export; runs only through Dispose(true).
    /// </summary>
    private unsafe void clean_up()
    {
        this.restore_stts_tooltips();
        msp = null;
        fdg = null;
        rp_ptr = null;
    }

    /// <summary>
    /// Full-panel export: back up the panel, ask for the file and format, prepare the panel, check
    /// memory, then save as an image or PDF; both save paths restore the panel in their finally
    /// blocks.
    /// </summary>
    public unsafe void export_image()
    {
        if (GCM.mf == null || msp == null || fdg == null || rp_ptr == null)
            return;

        this.backup_main_scroll_panel_state();

        // The order of these entries is tied to the switch below: FilterIndex is 1-based and the
        // switch subtracts one, so choosing "High Quality JPEG" gives FilterIndex 4, case 3,
        // quality 95.
        fdg.Filter =
            "PNG Image (*.png)|*.png|" +
            "High Quality PNG (*.png)|*.png|" +
            "JPEG Image (*.jpg)|*.jpg|" +
            "High Quality JPEG (*.jpg)|*.jpg|" +
            "Bitmap Image (*.bmp)|*.bmp|" +
            "High Quality BMP (*.bmp)|*.bmp|" +
            "PDF on A4 (*.pdf)|*.pdf|" +
            "PDF custom size (*.pdf)|*.pdf";
        fdg.DefaultExt = "png";

        if (fdg.ShowDialog() != DialogResult.OK)
        {
            GC.KeepAlive(this);
            return;
        }

        // Pixels are copied from the screen, so the dialog has to close and the window repaint
        // before the capture starts.
        Application.DoEvents();
        Thread.Sleep(100);

        string filename = fdg.FileName;
        fullFilePath = filename;
        // The extension, not the chosen filter, picks the encoder in save_image; a name ending in
        // .bmp saved with a PNG filter is written as BMP.
        ext = Path.GetExtension(filename).ToLowerInvariant();

        switch (fdg.FilterIndex - 1)
        {
            case 0:
                pngCompression = 5;
                break;
            case 1:
                do_scale = true;
                pngCompression = 9;
                break;
            case 2:
                jpegQuality = 85;
                break;
            case 3:
                do_scale = true;
                jpegQuality = 95;
                break;
            case 4:
                break;
            case 5:
                do_scale = true;
                break;
            case 6:
                do_scale = true;
                make_pdf = true;
                break;
            case 7:
                do_scale = true;
                make_pdf = true;
                // Cancelling the paper-size dialog ends the export before the panel is prepared.
                if (!AskCustomPdfSize())
                {
                    GC.KeepAlive(this);
                    return;
                }

                break;
        }

        // The memory check runs after preparation so it measures msp.Size as it will be captured.
        this.prepare_main_scroll_panel();

        if (this.mem_issues_expected())
        {
            this.restore_main_scroll_panel_state();
            return;
        }

        if (make_pdf)
        {
            save_pdf();
        }
        else
        {
            save_image(false);
        }
    }

    /// <summary>
    /// Captures either the cropped screen area or the whole panel, encodes it as PNG in memory and
    /// puts it on the clipboard under the format name "PNG".
    /// </summary>
    private void copy_image(bool use_crop)
    {
        Bitmap bmp = null;
        EncoderParameters encParams = null;
        MemoryStream ms = null;

        try
        {
            if (use_crop)
            {
                bmp = get_screen_area_bmp();
            }
            else
            {
                bmp = get_panel_area_bmp();
            }

            if (bmp == null)
                return;

            encParams = new EncoderParameters(1);
            long comp = pngCompression;
            encParams.Param[0] = new EncoderParameter(Encoder.Compression, comp);

            ms = new MemoryStream();
            ImageCodecInfo info = this.GetEncoder(ImageFormat.Png);
            if (info == null)
                return;
            bmp.Save(ms, info, encParams);
            ms.Position = 0;

            Clipboard.Clear();
            Clipboard.SetData("PNG", new MemoryStream(ms.ToArray())); // a copy: ms is disposed below, and Mono keeps the object itself
        }
        finally
        {
            bmp?.Dispose();
            encParams?.Dispose();
            ms?.Dispose();

            // Only the full-panel path changed the panel layout, so only it restores the backed-up
            // state.
            if (!use_crop)
            {
                this.restore_main_scroll_panel_state();
            }
        }
    }

    /// <summary>
    /// Same preparation as export_image but with no dialog; if the memory check fails, the panel is
    /// restored and nothing is copied.
    /// </summary>
    public unsafe void copy_image()
    {
        if (GCM.mf == null || msp == null || fdg == null || rp_ptr == null)
            return;

        this.backup_main_scroll_panel_state();
        this.prepare_main_scroll_panel();

        if (this.mem_issues_expected())
        {
            this.restore_main_scroll_panel_state();
        }
        else
        {
            this.copy_image(false);
        }
    }

    /// <summary>
    /// Needs no panel backup because the crop path reads the screen as it is.
    /// </summary>
    public unsafe void copy_screen_grab()
    {
        if (GCM.mf == null || msp == null || fdg == null || rp_ptr == null)
            return;

        if (!this.get_crop_rect_panel())
            return;

        this.copy_image(true);
    }

    /// <summary>
    /// Crop capture saved to a file; cropRectPanel is fixed before the file dialog opens.
    /// </summary>
    public unsafe void screen_grab()
    {
        if (GCM.mf == null || msp == null || fdg == null || rp_ptr == null)
            return;

        if (!this.get_crop_rect_panel())
            return;

        fdg.Filter =
            "PNG Image (*.png)|*.png|" +
            "JPEG Image (*.jpg)|*.jpg|" +
            "Bitmap Image (*.bmp)|*.bmp";
        fdg.DefaultExt = "png";

        if (fdg.ShowDialog() != DialogResult.OK)
        {
            GC.KeepAlive(this);
            return;
        }

        Application.DoEvents();
        Thread.Sleep(100);

        string filename = fdg.FileName;
        fullFilePath = filename;
        ext = Path.GetExtension(filename).ToLowerInvariant();

        // Unlike export_image this switch uses the 1-based FilterIndex directly, so case 1 is the
        // first entry, PNG.
        switch (fdg.FilterIndex)
        {
            case 1:
                pngCompression = 5;
                break;
            case 2:
                jpegQuality = 85;
                break;
            case 3:
                break;
        }

        // Passing true keeps save_image from restoring panel state that was never backed up.
        this.save_image(true);
    }

    /// <summary>
    /// Returns true, after telling the user, when the panel has no positive size or its 32-bit
    /// bitmap would be too large.
    /// </summary>
    private bool mem_issues_expected()
    {
        if (msp == null)
        {
            using (var msg = new AppMessageBoxError("Internal error: missing image source."))
            { };
            GC.KeepAlive(this);
            return true;
        }

        long w = msp.Size.Width;
        long h = msp.Size.Height;

        if (w > 0 && h > 0)
        {
            const string info = "Image requires too much memory to export.\nTry zooming out before exporting the image.\nOr try to zoom in instead of selecting High-Quality image.";
            // The pixel count is compared by dividing instead of multiplying; for example, with w
            // = 20000 and h = 10000, 134217728 / 10000 is 13421 and 20000 is larger, so the export
            // is refused.
            if (w > 134217728 / h)
            {
                new AppMessageBoxWarning(info);
                return true;
            }

            // Bounds the bitmap size at 4 bytes per pixel.
            if ((h * w * 4) > 536870912)
            {
                new AppMessageBoxWarning(info);
                return true;
            }

            return false;
        }

        using (var msg = new AppMessageBoxError("Invalid image dimensions."))
        { };
        GC.KeepAlive(this);
        return true;
    }

    /// <summary>
    /// Prints the panel to a file through an installed PDF printer, with PrintFileName set to the
    /// path the user chose.
    /// </summary>
    private void save_pdf()
    {
        try
        {
            using (var doc = new PrintDocument())
            {
                doc.PrinterSettings.PrintToFile = true;
                doc.PrinterSettings.PrintFileName = fullFilePath;

                bool foundPdfPrinter = false;

                // An exact name match is tried first; otherwise the first printer whose name
                // contains "pdf" in any case is used.
                foreach (string p in PrinterSettings.InstalledPrinters)
                {
                    if (p.Equals("Microsoft Print to PDF"))
                    {
                        foundPdfPrinter = true;
                        doc.PrinterSettings.PrinterName = p;
                        break;
                    }
                }

                if (!foundPdfPrinter)
                {
                    foreach (string p in PrinterSettings.InstalledPrinters)
                    {
                        if (p.IndexOf("pdf", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            foundPdfPrinter = true;
                            doc.PrinterSettings.PrinterName = p;
                            break;
                        }
                    }
                }

                if (!foundPdfPrinter)
                {
                    this.restore_main_scroll_panel_state();
                    using (var msg = new AppMessageBoxError("No PDF printer found."))
                    { };
                    return;
                }

                // The custom size comes from AskCustomPdfSize in hundredths of an inch.
                if (use_custom_paper)
                {
                    PaperSize custom = new PaperSize(
                        "Custom Export",
                        customPaperWidth,
                        customPaperHeight);

                    doc.DefaultPageSettings.PaperSize = custom;
                }
                else
                {
                    // When the printer offers no A4 entry, its default paper size stays in use.
                    foreach (PaperSize ps in doc.PrinterSettings.PaperSizes)
                    {
                        if (ps.Kind == PaperKind.A4)
                        {
                            doc.DefaultPageSettings.PaperSize = ps;
                            break;
                        }
                    }
                }

                // The page is turned to landscape when the panel is wider than it is tall, so the
                // image fills more of the page.
                doc.DefaultPageSettings.Landscape = msp.Width > msp.Height;
                // With zero margins, MarginBounds in OnPrintPage covers the whole page.
                doc.DefaultPageSettings.Margins = new Margins(0, 0, 0, 0);
                doc.PrintPage += new PrintPageEventHandler(OnPrintPage);
                // Print raises PrintPage once, because OnPrintPage sets HasMorePages to false; the
                // panel capture happens inside that callback.
                doc.Print();
            }
        }
        finally
        {
            this.restore_main_scroll_panel_state();
        }
    }

    /// <summary>
    /// Lets the user drag a screen rectangle on an overlay and clips it to the panel's client area.
    /// For example, with the panel at screen (100,50), a selection of (80,60,300,200) and a client
    /// width of 250: localX is -20, so overLeft is 20 and localX becomes 0, and the width 280 is
    /// then cut to 250.
    /// </summary>
    private bool get_crop_rect_panel()
    {
        using (var frm = new CropOverlayForm())
        {
            frm.ShowDialog();

            if (frm.done && frm.selection.Width > 0 && frm.selection.Height > 0)
            {
                oldClientSize = msp.ClientSize;

                Point screenOrigin = msp.PointToScreen(new Point(0, 0));

                int localX = frm.selection.X - screenOrigin.X;
                int overLeft = 0;
                if (localX < 0)
                {
                    overLeft = -localX;
                    localX = 0;
                }

                int localY = frm.selection.Y - screenOrigin.Y;
                int overTop = 0;
                if (localY < 0)
                {
                    overTop = -localY;
                    localY = 0;
                }

                // A selection that starts past the right or bottom edge has nothing to capture.
                if (localX >= msp.ClientSize.Width || localY >= msp.ClientSize.Height)
                {
                    using (var msg = new AppMessageBoxError("Please select image within the tabpage."))
                    { };
                    return false;
                }

                int actualWidth = frm.selection.Width - overLeft;
                if ((actualWidth + localX) >= msp.ClientSize.Width)
                {
                    actualWidth = msp.ClientSize.Width - localX;
                }

                int actualHeight = frm.selection.Height - overTop;
                if ((actualHeight + localY) >= msp.ClientSize.Height)
                {
                    actualHeight = msp.ClientSize.Height - localY;
                }

                // A selection wholly left of or above the panel ends up with no width or height
                // once the overhang is removed.
                if (actualWidth <= 0 || actualHeight <= 0)
                {
                    using (var msg = new AppMessageBoxError("Please select image within the tabpage."))
                    { };
                    return false;
                }

                cropRectPanel = new Rectangle(localX, localY, actualWidth, actualHeight);
                return true;
            }
        }

        // A cancelled overlay or an empty selection returns false without a message.
        return false;
    }

    /// <summary>
    /// Fits the captured panel inside the printable area while keeping its aspect ratio, and
    /// centres it. For example, a 2000×1000 bitmap on a 1169×827 area gives scaleX 0.5845 and
    /// scaleY 0.827; the smaller value gives 1169×584 with offsetY (827-584)/2 = 121.
    /// </summary>
    private void OnPrintPage(object sender, PrintPageEventArgs e)
    {
        using (Bitmap bmp = get_panel_area_bmp())
        {
            bmp.SetResolution(96f, 96f);

            Rectangle area = e.MarginBounds;
            double scaleX = (double)area.Width / bmp.Size.Width;
            double scaleY = (double)area.Height / bmp.Size.Height;
            double scale = Math.Min(scaleX, scaleY);

            int newWidth = (int)(bmp.Size.Width * scale);
            int newHeight = (int)(bmp.Size.Height * scale);
            int offsetX = (area.Width - newWidth) / 2;
            int offsetY = (area.Height - newHeight) / 2;
            int imageX = area.X + offsetX;
            int imageY = area.Y + offsetY;

            Rectangle destRect = new Rectangle(imageX, imageY, newWidth, newHeight);
            e.Graphics.DrawImage(
                bmp,
                destRect,
                0,
                0,
                bmp.Size.Width,
                bmp.Size.Height,
                GraphicsUnit.Pixel);
            e.HasMorePages = false;
        }
    }

    /// <summary>
    /// The finally block disposes the bitmap and encoder parameters and, for full-panel captures,
    /// restores the panel even when saving throws.
    /// </summary>
    private unsafe void save_image(bool use_crop)
    {
        Bitmap bmp = null;
        EncoderParameters encParams = null;

        try
        {
            if (use_crop)
            {
                bmp = get_screen_area_bmp();
            }
            else
            {
                bmp = get_panel_area_bmp();
            }

            if (bmp == null)
                return;

            // Any extension other than .jpg, .jpeg or .png is written as BMP.
            if (ext == ".jpg" || ext == ".jpeg")
            {
                encParams = new EncoderParameters(1);
                long jq = jpegQuality;
                encParams.Param[0] = new EncoderParameter(Encoder.Quality, jq);
                ImageCodecInfo info = this.GetEncoder(ImageFormat.Jpeg);
                // With no encoder found, GetEncoder has already shown an error, and nothing is
                // written.
                if (info == null)
                    return;
                bmp.Save(fullFilePath, info, encParams);
            }
            else if (ext == ".png")
            {
                encParams = new EncoderParameters(1);
                long comp = pngCompression;
                encParams.Param[0] = new EncoderParameter(Encoder.Compression, comp);
                ImageCodecInfo info = this.GetEncoder(ImageFormat.Png);
                if (info == null)
                    return;
                bmp.Save(fullFilePath, info, encParams);
            }
            else
            {
                bmp.Save(fullFilePath, ImageFormat.Bmp);
            }
        }
        finally
        {
            bmp?.Dispose();
            encParams?.Dispose();

            if (!use_crop)
            {
                this.restore_main_scroll_panel_state();
            }
        }
    }

    /// <summary>
    /// The panel-relative rectangle is turned back into screen coordinates now, so the area tracks
    /// the panel if the window has moved since the selection was made.
    /// </summary>
    private Bitmap get_screen_area_bmp()
    {
        if (msp == null)
            return null;

        Bitmap bmp = new Bitmap(cropRectPanel.Width, cropRectPanel.Height);
        Graphics gr = null;

        try
        {
            Point screenPos = msp.PointToScreen(cropRectPanel.Location);

            if (GCM.mf != null)
            {
                // CopyFromScreen copies whatever is visible there, so the main form is brought
                // forward and allowed to repaint first.
                GCM.mf.BringToFront();
                GCM.mf.Activate();
                Application.DoEvents();
            }

            gr = Graphics.FromImage(bmp);
            gr.CopyFromScreen(screenPos, new Point(0, 0), new Size(cropRectPanel.Width, cropRectPanel.Height));
        }
        catch
        {
            bmp.Dispose();
            throw;
        }
        finally
        {
            gr?.Dispose();
        }

        GC.KeepAlive(this);
        return bmp;
    }

    /// <summary>
    /// Builds an image of the whole scroll panel, which can be larger than its viewport. The panel
    /// is moved under the viewport one tile at a time and each visible tile is copied from the
    /// screen into the composite.
    /// </summary>
    private unsafe Bitmap get_panel_area_bmp()
    {
        var mf = GCM.mf;
        if (mf == null)
            return null;

        Panel scrollPanel = mf.mainScrollPanel;
        Panel viewportPanel = mf.mainPanel;

        if (scrollPanel == null || viewportPanel == null)
            return null;

        Size totalSize = scrollPanel.Size;
        Size viewSize = viewportPanel.ClientSize;

        // Tiles and step sizes are 2 pixels smaller than the viewport client area in each
        // direction, so the viewport's last 2 pixels on the right and bottom are never copied.
        viewSize.Height -= 2;
        viewSize.Width -= 2;

        Bitmap composite = new Bitmap(totalSize.Width, totalSize.Height);
        Graphics g = Graphics.FromImage(composite);
        g.SmoothingMode = SmoothingMode.AntiAlias;
        // The panel's Location acts as its scroll offset and is put back after the loop.
        Point originalScroll = scrollPanel.Location;

        // For example, a 1000×700 panel with a 402×302 viewport gives 400×300 tiles: rows at y 0,
        // 300 and 600 (the last 100 high) and columns at x 0, 400 and 800 (the last 200 wide).
        for (int y = 0; y < totalSize.Height; y += viewSize.Height)
        {
            int remainingHeight = totalSize.Height - y;
            int captureHeight = Math.Min(viewSize.Height, remainingHeight);

            for (int x = 0; x < totalSize.Width; x += viewSize.Width)
            {
                int remainingWidth = totalSize.Width - x;
                int captureWidth = Math.Min(viewSize.Width, remainingWidth);

                // A negative location shifts the panel so that the point (x,y) sits at the
                // viewport's top-left corner.
                scrollPanel.Location = new Point(-x, -y);
                scrollPanel.PerformLayout();
                scrollPanel.Refresh();
                viewportPanel.Refresh();

                // Lets the repaint reach the screen before the pixels are copied.
                Application.DoEvents();

                // The copy reads live screen pixels, so anything covering the viewport would
                // appear in the tile.
                Point screenOrigin = viewportPanel.PointToScreen(new Point(0, 0));

                Bitmap tile = new Bitmap(captureWidth, captureHeight);
                Graphics gTile = Graphics.FromImage(tile);

                gTile.CopyFromScreen(
                    screenOrigin,
                    new Point(0, 0),
                    new Size(captureWidth, captureHeight));

                gTile?.Dispose();
                g.DrawImage(tile, x, y);
                tile.Dispose();
            }
        }

        scrollPanel.Location = originalScroll;
        scrollPanel.PerformLayout();
        scrollPanel.Refresh();
        viewportPanel.Refresh();

        Application.DoEvents();
        g?.Dispose();

        GC.KeepAlive(this);
        return composite;
    }

    /// <summary>
    /// Looks through the installed encoders for the one whose FormatID matches the format's Guid;
    /// if none matches it shows an error and returns null.
    /// </summary>
    private ImageCodecInfo GetEncoder(ImageFormat format)
    {
        ImageCodecInfo[] encoders = ImageCodecInfo.GetImageEncoders();

        for (int i = 0; i < encoders.Length; i++)
        {
            ImageCodecInfo enc = encoders[i];
            if (enc.FormatID == format.Guid)
            {
                GC.KeepAlive(this);
                return enc;
            }
        }

        using (var msg = new AppMessageBoxError("GetEncoder: Encoder not found."))
        { };
        GC.KeepAlive(this);
        return null;
    }

    /// <summary>
    /// Sets the scroll minimum to the furthest right and bottom edges of the visible children plus
    /// padding; hidden children are ignored, and a panel with none gets padding by padding.
    /// </summary>
    private void FitPanelToChildren(Panel pnl_in, int padding)
    {
        int minW = 0;
        int minH = 0;

        foreach (Control c in pnl_in.Controls)
        {
            if (!c.Visible)
                continue;

            minW = Math.Max(minW, c.Right);
            minH = Math.Max(minH, c.Bottom);
        }

        pnl_in.AutoScrollMinSize = new Size(minW + padding, minH + padding);
        GC.KeepAlive(this);
    }

    /// <summary>
    /// Maps the chosen paper to hundredths of an inch; A3 at 297mm × 420mm is 11.69in × 16.53in,
    /// which gives 1169 × 1653. The list order must match the switch cases.
    /// </summary>
    private bool AskCustomPdfSize()
    {
        Point InputLocation = Module1.screen_fraction_to_pixels(0.1, 0.1);
        string InputTitle = "pdf paper size";
        string InputText = "Select the pdf paper size:";
        List<string> combo_items = new List<string>(0);
        combo_items.Add("A0     (841mm × 1189mm; 33.1in × 46.8in");
        combo_items.Add("A1     (594mm × 841mm; 23.4in × 33.1in");
        combo_items.Add("A2     (420mm × 594mm; 16.5in × 23.4in");
        combo_items.Add("A3     (297mm × 420mm; 11.7in × 16.5in");
        combo_items.Add("B0     (1000mm × 1414mm; 39.4in × 55.7in");
        combo_items.Add("B1     (707mm × 1000mm; 27.8in × 39.4in");
        combo_items.Add("B2     (500mm × 707mm; 19.7in × 27.8in");
        combo_items.Add("B3     (353mm × 500mm; 13.9in × 19.7in");
        combo_items.Add("B4     (250mm × 353mm; 9.84in × 13.9in");
        combo_items.Add("ANSI B (279mm × 432mm; 11in × 17in)");
        combo_items.Add("ANSI C (432mm × 559mm; 17in × 22in)");
        combo_items.Add("ANSI D (559mm × 864mm; 22in × 34in)");
        combo_items.Add("ANSI E (864mm × 1118mm; 34in × 44in)");

        using (var ipd = new InputDialog(
                   InputLocation,
                   InputTitle,
                   InputText,
                   "",
                   combo_items))
        {
            if (ipd.ShowDialog() == DialogResult.OK)
            {
                // An index outside 0 to 12 leaves the paper sizes as they were, yet still turns on
                // custom paper.
                switch (ipd.result_combo_index(0))
                {
                    case 0:
                        customPaperWidth = 3311;
                        customPaperHeight = 4681;
                        break;
                    case 1:
                        customPaperWidth = 2338;
                        customPaperHeight = 3311;
                        break;
                    case 2:
                        customPaperWidth = 1653;
                        customPaperHeight = 2338;
                        break;
                    case 3:
                        customPaperWidth = 1169;
                        customPaperHeight = 1653;
                        break;
                    case 4:
                        customPaperWidth = 3937;
                        customPaperHeight = 5566;
                        break;
                    case 5:
                        customPaperWidth = 2783;
                        customPaperHeight = 3937;
                        break;
                    case 6:
                        customPaperWidth = 1968;
                        customPaperHeight = 2783;
                        break;
                    case 7:
                        customPaperWidth = 1389;
                        customPaperHeight = 1968;
                        break;
                    case 8:
                        customPaperWidth = 984;
                        customPaperHeight = 1389;
                        break;
                    case 9:
                        customPaperWidth = 1100;
                        customPaperHeight = 1700;
                        break;
                    case 10:
                        customPaperWidth = 1700;
                        customPaperHeight = 2200;
                        break;
                    case 11:
                        customPaperWidth = 2200;
                        customPaperHeight = 3400;
                        break;
                    case 12:
                        customPaperWidth = 3400;
                        customPaperHeight = 4400;
                        break;
                }

                use_custom_paper = true;
                GC.KeepAlive(this);
                return true;
            }
        }

        GC.KeepAlive(this);
        return false;
    }

    /// <summary>
    /// Only the managed clean-up runs, and only when disposing is true; this class has no finalizer
    /// here.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            this.clean_up();
        }
    }

    public void Dispose()
    {
        this.Dispose(true);
        GC.SuppressFinalize(this);
        GC.KeepAlive(this);
    }
}
