using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using MELDANO;

internal unsafe partial class Module1
{
#if STL_PUGIXML_INTERNALS // STL/pugixml internals: kept out of the build
    internal static void jlr(std.xi* a)
    {
        jmg(a);
    }

    internal static std.xk* jlz(std.xk* a, std.xm* _Pnode, std.xn* _Plist)
    {
        *((long*)a) = (long)_Pnode;
        return a;
    }

    internal static void jmo(std.qa** _Obj, std.qa** a)
    {
        *((long*)_Obj) = *((long*)a);
    }

    internal static void jmp(std.qc** _Obj, std.qc** a)
    {
        *((long*)_Obj) = *((long*)a);
    }

    internal static void jmx(Requirement** _Obj, Requirement** a)
    {
        *((long*)_Obj) = *((long*)a);
    }

    internal static void jmz(std.ri** _Obj, std.ri** a)
    {
        *((long*)_Obj) = *((long*)a);
    }

    internal static ulong jnc(std.pq* a)
    {
        return 768614336404564650L;
    }

    internal static ulong jnd(std.po* a)
    {
        return 768614336404564650L;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool jok(Evidence* a)
    {
        return true;
    }

    internal static void jrl(std.xu* a)
    {
        jsc(a);
    }

    internal static std.xx* jsa(std.xx* a, std.xz* _Pnode, std.ya* _Plist)
    {
        *((long*)a) = (long)_Pnode;
        return a;
    }

    internal static void jsi(std.wstring* _Obj, std.wstring* a)
    {
        gkj(_Obj, a);
    }

    internal static void jsl(std.xz** _Obj, std.xz** a)
    {
        *((long*)_Obj) = *((long*)a);
    }

    internal static ulong jso(std.xu* a)
    {
        return 768614336404564650L;
    }

    internal static void jsq(double* _Obj, double* a)
    {
        *_Obj = *a;
    }

    internal static void jsr(std.yd* _Al, std.xz* _Ptr)
    {
        glc((void*)_Ptr, 24);
    }

    internal static void jss(std.xz** _Obj, std.xz** a)
    {
        *((long*)_Obj) = *((long*)a);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool jua(Mandate* a)
    {
        return true;
    }

    internal static ulong jus(std.md* a)
    {
        return 768614336404564650L;
    }

    internal static void jut(std.mm** _Obj, std.mm** a)
    {
        *((long*)_Obj) = *((long*)a);
    }

    internal static void jvz(std.ys* a)
    {
        jxt(a);
    }

    internal static void jwa(msclr.interop.details.yq* a)
    {
        free_native(*((long*)a));
    }

    internal static void jwb(std.ym* a)
    {
        jxv(a);
    }

    internal static void jwd(std.yt* a)
    {
        jxx(a);
    }

    internal static void jwg(std.co* a)
    {
        jxz(a);
    }

    internal static void jyv(std.zh** _Obj, std.zh** a)
    {
        *((long*)_Obj) = *((long*)a);
    }

    internal static void jyw(std.yz** _Obj, std.yz** a)
    {
        *((long*)_Obj) = *((long*)a);
    }

    internal static void jzc(std.zf* a)
    {
    }

    internal static void jzd(std.zo* a)
    {
        ulong ptrTo_0 = (ulong)(*((long*)a));
        if (ptrTo_0 != 0)
        {
            jxx(ptrTo_0);
        }
    }

    internal static std.yo* jze(std.yo* a, std.zh* _Pnode, std.zi* _Plist)
    {
        *((long*)a) = (long)_Pnode;
        return a;
    }

    internal static ulong jzg(std.co* a)
    {
        return 576460752303423487L;
    }

    internal static void jzj(int* _Obj, int* a)
    {
        *_Obj = *a;
    }

    internal static void jzm(int* _Obj, int* a)
    {
        *_Obj = *a;
    }

    internal static void jzn(std.zh** _Obj, std.zh** a)
    {
        *((long*)_Obj) = *((long*)a);
    }

    internal static void jzp(std.yz** _Obj, std.yz** a)
    {
        *((long*)_Obj) = *((long*)a);
    }

    internal static void jzq(std.zb* _Al, std.zh* _Ptr)
    {
        glc((void*)_Ptr, 24);
    }

    internal static void jzs(std.yz** _Obj, std.yz** a)
    {
        *((long*)_Obj) = *((long*)a);
    }

    internal static void jzt(std.qe** _Obj, std.qe** a)
    {
        *((long*)_Obj) = *((long*)a);
    }

    internal static void jzu(std.zh** _Obj, std.zh** a)
    {
        *((long*)_Obj) = *((long*)a);
    }

    internal static ulong kae(std.yt* a)
    {
        return 2305843009213693951L;
    }

    internal static void delete(void* A_0, void* A_1, f.__clr_placement_new_t A_2)
    {
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool kaj(std.exception_ptr* a)
    {
        return __ExceptionPtrToBool((void*)a);
    }

    internal static void kal(std.exception_ptr* a)
    {
        __ExceptionPtrDestroy((void*)a);
    }

    internal static std.el* ono(std.el* a, std.el* _Right)
    {
        if (a == _Right)
        {
            return a;
        }

        gkd(a);
        gjx(a, _Right);
        return a;
    }

#endif
    internal static int int_at(List<int> lst_in, int p_i)
    {
        if (lst_in != null && p_i >= 0 && p_i < lst_in.Count)
        {
            List<int>.Enumerator enumerator_0 = lst_in.GetRange(p_i, 1).GetEnumerator();
            if (enumerator_0.MoveNext())
            {
                return enumerator_0.Current;
            }

            return 0;
        }

        return 0;
    }

    internal static string string_at(List<string> lst_in, int p_i)
    {
        if (lst_in != null && p_i >= 0 && p_i < lst_in.Count)
        {
            List<string>.Enumerator enumerator_0 = lst_in.GetRange(p_i, 1).GetEnumerator();
            if (enumerator_0.MoveNext())
            {
                return enumerator_0.Current;
            }

            return "";
        }

        return null;
    }

    internal static Control control_at(Control.ControlCollection col_in, int p_i)
    {
        int i = 0;
        System.Collections.IEnumerator enumerator_0 = col_in.GetEnumerator();

        while (enumerator_0.MoveNext())
        {
            Control c = (Control)(enumerator_0.Current);
            if (i == p_i)
            {
                return c;
            }

            i = i + 1;
        }

        return null;
    }

    internal static void clear_panel(Panel pnl_in)
    {
        if (pnl_in != null && pnl_in.Controls.Count > 0)
        {
            pnl_in.SuspendLayout();
            if (pnl_in.Controls.Count > 0)
            {
                do
                {
                    Control c_remove = control_at(pnl_in.Controls, 0);
                    pnl_in.Controls.RemoveAt(0);
                    dispose_if_obj_box(c_remove);
                } while (pnl_in.Controls.Count > 0);
            }

            pnl_in.ResumeLayout(true);
        }
    }

    internal static void dispose_if_obj_box(Control ctrl)
    {
        if (ctrl != null && ctrl is objBox)
        {
            ctrl.Dispose();
        }
    }

    internal static List<string> string_list_at(List<List<string>> lst_in, int p_i)
    {
        if (lst_in != null && p_i >= 0 && p_i < lst_in.Count)
        {
            List<List<string>>.Enumerator enumerator_0 = lst_in.GetRange(p_i, 1).GetEnumerator();
            if (enumerator_0.MoveNext())
            {
                return enumerator_0.Current;
            }

            return null;
        }

        return null;
    }

    internal static double double_at(List<double> lst_in, int p_i)
    {
        if (lst_in != null && p_i >= 0 && p_i < lst_in.Count)
        {
            List<double>.Enumerator enumerator_0 = lst_in.GetRange(p_i, 1).GetEnumerator();
            if (enumerator_0.MoveNext())
            {
                return enumerator_0.Current;
            }

            return 0.0;
        }

        return 0.0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool bool_at(List<bool> lst_in, int p_i)
    {
        if (lst_in != null && p_i >= 0 && p_i < lst_in.Count)
        {
            List<bool>.Enumerator enumerator_0 = lst_in.GetRange(p_i, 1).GetEnumerator();
            if (enumerator_0.MoveNext())
            {
                return enumerator_0.Current;
            }

            return false;
        }

        return false;
    }

    internal static AppComboBox combo_box_at(List<AppComboBox> lst_in, int p_i)
    {
        if (lst_in != null && p_i >= 0 && p_i < lst_in.Count)
        {
            List<AppComboBox>.Enumerator enumerator_0 = lst_in.GetRange(p_i, 1).GetEnumerator();
            if (enumerator_0.MoveNext())
            {
                return enumerator_0.Current;
            }

            return null;
        }

        return null;
    }

    internal static TextBox text_box_at(List<TextBox> lst_in, int p_i)
    {
        if (lst_in != null && p_i >= 0 && p_i < lst_in.Count)
        {
            List<TextBox>.Enumerator enumerator_0 = lst_in.GetRange(p_i, 1).GetEnumerator();
            if (enumerator_0.MoveNext())
            {
                return enumerator_0.Current;
            }

            return null;
        }

        return null;
    }

    internal static ManagedNode managed_node_at(List<ManagedNode> lst_in, int p_i)
    {
        if (lst_in != null && p_i >= 0 && p_i < lst_in.Count)
        {
            List<ManagedNode>.Enumerator enumerator_0 = lst_in.GetRange(p_i, 1).GetEnumerator();
            if (enumerator_0.MoveNext())
            {
                return enumerator_0.Current;
            }

            return null;
        }

        return null;
    }

    internal static DataGridViewCell get_cell(DataGridView dataGridView_in, int i_row, int i_column)
    {
        int i = 0;
        System.Collections.IEnumerator enumerator_0 = ((System.Collections.IEnumerable)dataGridView_in.Rows).GetEnumerator();
        while (enumerator_0.MoveNext())
        {
            DataGridViewRow r = (DataGridViewRow)(enumerator_0.Current);
            if (i == i_row)
            {
                int i_2 = 0;
                System.Collections.IEnumerator enumerator_1 = r.Cells.GetEnumerator();
                while (enumerator_1.MoveNext())
                {
                    DataGridViewCell c = (DataGridViewCell)(enumerator_1.Current);
                    if (i_2 == i_column)
                    {
                        return c;
                    }

                    i_2++;
                }
            }

            i = i + 1;
        }

        return null;
    }

    internal static DataGridViewCell get_cell(DataGridViewRow row_in, int i_column)
    {
        int i = 0;
        System.Collections.IEnumerator enumerator_0 = row_in.Cells.GetEnumerator();
        while (enumerator_0.MoveNext())
        {
            DataGridViewCell c = (DataGridViewCell)(enumerator_0.Current);
            if (i == i_column)
            {
                return c;
            }

            i++;
        }

        return null;
    }

    internal static System.Drawing.Image image_at(List<Image> image_list, int i_image)
    {
        int i_0 = 0;
        List<Image>.Enumerator enumerator_0 = image_list.GetEnumerator();
        while (enumerator_0.MoveNext())
        {
            Image image = enumerator_0.Current;
            if (i_0 == i_image)
            {
                return image;
            }

            i_0 = i_0 + 1;
        }

        return null;
    }

    internal static string get_row_value(DataGridViewRow row_in, int i_column)
    {
        int i = 0;
        System.Collections.IEnumerator enumerator_0 = row_in.Cells.GetEnumerator();

        while (enumerator_0.MoveNext())
        {
            DataGridViewCell c = (DataGridViewCell)(enumerator_0.Current);
            if (i == i_column)
            {
                if (c.Value is string)
                {
                    return (string)(c.Value);
                }
                else
                {
                    return "";
                }
            }

            i = i + 1;
        }

        return "";
    }

    internal static DataGridViewRow get_row(DataGridView dataGridView_in, int i_row)
    {
        int i = 0;
        System.Collections.IEnumerator enumerator_0 = ((System.Collections.IEnumerable)dataGridView_in.Rows).GetEnumerator();

        while (enumerator_0.MoveNext())
        {
            DataGridViewRow r = (DataGridViewRow)(enumerator_0.Current);
            if (i == i_row)
            {
                return r;
            }

            i = i + 1;
        }

        return null;
    }

    internal static void dispose_menu_item(ToolStripMenuItem mi, EventHandler eh)
    {
        if (mi != null)
        {
            if (eh != null)
            {
                mi.Click -= eh;
            }

            mi.Dispose();
        }
    }

    internal static void remove_click_handler(Button btn, EventHandler eh)
    {
        if (btn != null && eh != null)
        {
            btn.Click -= eh;
        }
    }

    internal static int measure_text_width(ref string text_in, Font font_in, int max_width)
    {
        string text_line = null;
        string[] a_text_rows = text_in.Split('\n');
        List<string> a_text_og = new List<string>(0);
        List<string> a_text_split = new List<string>(0);
        bool b_extending = max_width > 0;
        int row_width_max = 0;
        for (int i_row = 0; i_row < a_text_rows.Length; i_row++)
        {
            string text_row = a_text_rows[i_row];
            int width_parag;
            using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
            {
                width_parag = TextRenderer.MeasureText(g, text_row, font_in).Width;
            }
            if (b_extending && (width_parag > max_width))
            {
                width_parag = max_width;
                a_text_og.Add(text_row);
                string text_spaced = null;
                string space = null;
                string[] a_text_words = text_row.Split(' ');
                for (int i_word = 0; i_word < a_text_words.Length; i_word++)
                {
                    string text_word = a_text_words[i_word];
                    text_line = text_spaced + space + text_word;
                    if (measure_text_width(ref text_line, font_in, -1) > max_width)
                    {
                        text_spaced = text_spaced + ("\n" + text_word);
                    }
                    else
                    {
                        text_spaced = text_spaced + (space + text_word);
                    }

                    space = " ";
                }

                a_text_split.Add(text_spaced);
            }

            if (width_parag > row_width_max)
            {
                row_width_max = width_parag;
            }
        }

        // Replace each over-wide row in text_in with its wrapped form.
        for (int i_row = 0; i_row < a_text_og.Count; i_row++)
        {
            string text_og = string_at(a_text_og, i_row);
            string text_split = string_at(a_text_split, i_row);
            text_in = text_in.Replace(text_og, text_split);
        }

        return row_width_max;
    }

    internal static int measure_text_width(List<string> text_in, Font font_in)
    {
        int row_width_max = 0;
        string text_in_single = null;
        if (text_in.Count > 0)
        {
            System.Collections.Generic.List<string>.Enumerator enumerator_0 = text_in.GetEnumerator();
            while (enumerator_0.MoveNext())
            {
                text_in_single = enumerator_0.Current;
                int width = measure_text_width(ref text_in_single, font_in, -1);
                if (width > row_width_max)
                {
                    row_width_max = width;
                }
            }
        }

        return row_width_max;
    }

    internal static void place_form(Form form_in, Point target_pos, int edge_dist)
    {
        form_in.StartPosition = FormStartPosition.Manual;
        Rectangle work_area = Screen.FromPoint(Cursor.Position).WorkingArea;
        int x_max = work_area.Right - edge_dist - form_in.Width;
        if (x_max < work_area.X)
        {
            x_max = work_area.X;
        }

        int y_max = work_area.Bottom - edge_dist - form_in.Height;
        if (y_max < work_area.Y)
        {
            y_max = work_area.Y;
        }

        if (target_pos.X > x_max)
        {
            target_pos.X = x_max;
        }

        if (target_pos.Y > y_max)
        {
            target_pos.Y = y_max;
        }

        form_in.Location = target_pos;
    }

    internal static void end_with_separator(ToolStripItemCollection items)
    {
        if (items.Count > 0)
        {
            ToolStripItem itm_last = null;
            System.Collections.IEnumerator enumerator_0 = items.GetEnumerator();
            while (enumerator_0.MoveNext())
            {
                ToolStripItem itm = (ToolStripItem)(enumerator_0.Current);
                itm_last = itm;
            }

            if ((itm_last is ToolStripSeparator) == false)
            {
                items.Add(new ToolStripSeparator());
            }
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool is_color_dark(Color color_in)
    {
        return ((color_in.G * 0.587) + (color_in.R * 0.299) + (color_in.B * 0.114)) / 255.0 < 0.5;
    }

    internal static void init_zoom_population(int zoom_lvl, HWND__* hwnd, ushort base_font_size_in)
    {
        double font_size = GetDpiForWindow(hwnd) / 96.0 * base_font_size_in * zoom_lvl / 100.0;
        if (GCM.mp_font != null)
        {
            if (GCM.mp_font != null)
            {
                GCM.mp_font.Dispose();
            }

            GCM.mp_font = null;
        }

        if (font_size < 1E-09)
        {
            font_size = base_font_size_in;
        }

        GCM.mp_font = new Font("Arial", (float)font_size, FontStyle.Regular, GraphicsUnit.Pixel);
        int h_font = GCM.mp_font.Height;
        GCM.h_box = h_font * 6;
        GCM.w_box = h_font * 12;
    }

    internal static Point screen_fraction_to_pixels(double x_ratio, double y_ratio)
    {
        int x = (int)(Screen.FromPoint(Cursor.Position).WorkingArea.Width * x_ratio);
        int y = (int)(Screen.FromPoint(Cursor.Position).WorkingArea.Height * y_ratio);
        return new Point(x, y);
    }

    internal static void init_fonts(HWND__* hwnd, Project* rp_ptr)
    {
        float font_size = (float)(GetDpiForWindow(hwnd) / 96.0 * get_base_font_size(rp_ptr));
        GCM.app_font = new Font("Arial", font_size, FontStyle.Regular, GraphicsUnit.Pixel);
        GCM.mp_font = new Font("Arial", font_size, FontStyle.Regular, GraphicsUnit.Pixel);
        int h_font = GCM.mp_font.Height;
        GCM.h_box = h_font * 6;
        GCM.w_box = h_font * 12;
    }

    internal static Color color_plus_kwhite(Color color_in, int offset)
    {
        if (is_color_dark(color_in) == false)
        {
            offset = -offset;
        }

        int r = color_in.R + offset;
        int g = color_in.G + offset;
        int b = color_in.B + offset;
        if (r < 0)
        {
            r = 0;
        }
        else
        {
            if (r > 255)
            {
                r = 255;
            }
        }

        if (g < 0)
        {
            g = 0;
        }
        else
        {
            if (g > 255)
            {
                g = 255;
            }
        }

        if (b < 0)
        {
            b = 0;
        }
        else
        {
            if (b > 255)
            {
                b = 255;
            }
        }

        return Color.FromArgb(r, g, b);
    }

#if STL_PUGIXML_INTERNALS
    internal static void kfj(std.xd* a)
    {
        kfs(a);
    }

    internal static std.zt* kfq(std.zt* a, double* _Parg, std._Container_base0* _Pvector)
    {
        *((long*)a) = (long)_Parg;
        return a;
    }

    internal static void kfy(std.zz** _Obj, std.zz** a)
    {
        *((long*)_Obj) = *((long*)a);
    }

    internal static ulong kgh(std.pi* a)
    {
        return 768614336404564650L;
    }

    internal static ulong kgi(std.ym* a)
    {
        return 768614336404564650L;
    }

    internal static void kgj(std.aaa* _Al, std.zz* _Ptr)
    {
        glc((void*)_Ptr, 24);
    }

    internal static void kgk(std.qa** _Obj, std.qa** a)
    {
        *((long*)_Obj) = *((long*)a);
    }

    internal static void kgl(std.qc** _Obj, std.qc** a)
    {
        *((long*)_Obj) = *((long*)a);
    }

#endif
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool is_vowel(sbyte char_in)
    {
        char_in = (sbyte)tolower(char_in);
        switch (char_in)
        {
            case (sbyte)'a':
            case (sbyte)'e':
            case (sbyte)'i':
            case (sbyte)'o':
            case (sbyte)'u':
                return true;
            default:
                return false;
        }
    }

#if STL_PUGIXML_INTERNALS
    internal static void kjg(std.aaf* a)
    {
        kjs(a);
    }

    internal static void kka(std.xm** _Obj, std.xm** a)
    {
        *((long*)_Obj) = *((long*)a);
    }

    internal static void kkd(std.aai* a)
    {
        ulong ptrTo_0 = (ulong)(*((long*)a));
        if (ptrTo_0 != 0)
        {
            kjs(ptrTo_0);
        }
    }

    internal static ulong kke(std.xi* a)
    {
        return 461168601842738790L;
    }

    internal static void kkh(std.xm** _Obj, std.xm** a)
    {
        *((long*)_Obj) = *((long*)a);
    }

    internal static ulong kkm(std.aaf* a)
    {
        return 9223372036854775807L;
    }

    internal static std.wstring* kkn(std.wstring* _Location, sbyte** a, ulong* b)
    {
        ulong ptrTo_0 = (ulong)(*((long*)b));
        long ptrTo_1 = (long)(*((long*)a));
        return gkj(_Location, ptrTo_1, ptrTo_0);
    }

    internal static std.wstring* kko(std.wstring* _Location, sbyte** a, ulong* b)
    {
        ulong ptrTo_0 = (ulong)(*((long*)b));
        long ptrTo_1 = (long)(*((long*)a));
        return gkj(_Location, ptrTo_1, ptrTo_0);
    }

    internal static std.ios_base* kks(std.ios_base* _Iosbase)
    {
        nko(_Iosbase, 8192, 12288);
        return _Iosbase;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool kky(UserStory* a)
    {
        return true;
    }

    internal static std.md* kli(std.md* a, std.md* _Right)
    {
        if (a == _Right)
        {
            return a;
        }

        klj(a);
        hka(a, _Right);
        return a;
    }

    internal static void kpg(Evidence** _Obj, Evidence** a)
    {
        *((long*)_Obj) = *((long*)a);
    }

    internal static std.lo* kvh(std.aaq* a)
    {
        return kvr(a);
    }

    internal static void kvi(std.aao* a)
    {
        kvw(a);
    }

    internal static void kvk(std.aaq* a)
    {
        kvx(a);
    }

    internal static void kvm(std.aap* a)
    {
        kvy(a);
    }

    internal static void kvo(std.aar* a)
    {
        kvz(a);
    }

    internal static void kvq(std.aan* a)
    {
        kwb(a);
    }

    internal static void kwg(std.aay* a)
    {
        ulong ptrTo_0 = (ulong)(*((long*)a));
        if (ptrTo_0 != 0)
        {
            kvz(ptrTo_0);
        }
    }

    internal static void kwh(std.abb* a)
    {
        ulong ptrTo_0 = (ulong)(*((long*)a));
        if (ptrTo_0 != 0)
        {
            kvy(ptrTo_0);
        }
    }

    internal static void kwk(Option** _Obj, Option** a)
    {
        *((long*)_Obj) = *((long*)a);
    }

    internal static ulong kwu(std.aao* a)
    {
        return 2305843009213693951L;
    }

    internal static ulong kwy(std.aaq* a)
    {
        return 768614336404564650L;
    }

    internal static ulong kxb(std.aap* a)
    {
        return 768614336404564650L;
    }

    internal static ulong kxe(std.aar* a)
    {
        return 2305843009213693951L;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool lbp(Option* a)
    {
        return true;
    }

    internal static void ldl(VerbCapParamBase** _Obj, VerbCapParamBase** a)
    {
        *((long*)_Obj) = *((long*)a);
    }

#endif
    internal static void destroy_parameter(Parameter* a)
    {
    }

#if STL_PUGIXML_INTERNALS
    internal static void lhk(std.abp* a)
    {
        lia(a);
    }

    internal static std.abu* lib(std.abu* a, std.nh* _Pnode, std.oe* _Plist)
    {
        *((long*)a) = (long)_Pnode;
        return a;
    }

    internal static void lir(std.abv* a)
    {
        ulong ptrTo_0 = (ulong)(*((long*)a));
        if (ptrTo_0 != 0)
        {
            lie(ptrTo_0);
        }
    }

    internal static void liv(Node** _Obj, Node** a)
    {
        *((long*)_Obj) = *((long*)a);
    }

    internal static void liy(ulong* _Obj, ulong* a)
    {
        *((long*)_Obj) = *((long*)a);
    }

    internal static void lja(PossPar** _Obj, PossPar** a)
    {
        *((long*)_Obj) = *((long*)a);
    }

    internal static ulong ljr(std.lk* a)
    {
        return 768614336404564650L;
    }

    internal static ulong ljx(std.lh* a)
    {
        return 2305843009213693951L;
    }

    internal static ulong lkb(std.abn* a)
    {
        return 72057594037927935L;
    }

    internal static std.pz* lpd(std.py* a)
    {
        return lpq(a);
    }

    internal static void lpf(std.acm* a)
    {
        lqc(a);
    }

    internal static void lpg(std.ack* a)
    {
        lqd(a);
    }

    internal static void lpi(std.acn* a)
    {
        lqe(a);
    }

    internal static void lpk(std.aco* a)
    {
        lqf(a);
    }

    internal static void lpl(std.acl* a)
    {
        lqg(a);
    }

    internal static void lpn(std.py* a)
    {
        lqi(a);
    }

    internal static std.aci* lqh(std.aci* a, std.pz* _Parg, std._Container_base0* _Pvector)
    {
        *((long*)a) = (long)_Parg;
        return a;
    }

    internal static void lri(std.acx* a)
    {
        ulong ptrTo_0 = (ulong)(*((long*)a));
        if (ptrTo_0 != 0)
        {
            lqe(ptrTo_0);
        }
    }

    internal static ulong lrr(std.py* a)
    {
        return 768614336404564650L;
    }

    internal static ulong lsl(std.acm* a)
    {
        return 4611686018427387903L;
    }

    internal static ulong lsq(std.ack* a)
    {
        return 329406144173384850L;
    }

    internal static ulong lsw(std.acn* a)
    {
        return 192153584101141162L;
    }

    internal static ulong ltb(std.aco* a)
    {
        return 384307168202282325L;
    }

    internal static ulong ltg(std.acl* a)
    {
        return 209622091746699450L;
    }

    internal static ulong ltk(std.pz* a)
    {
        return 128102389400760775L;
    }

    internal static void lud(std.adh* a)
    {
        ulong ptrTo_0 = (ulong)(*((long*)a));
        if (ptrTo_0 != 0)
        {
            ltx(ptrTo_0);
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool lvh(Project* a)
    {
        return true;
    }

    internal static void* lwz(ulong size)
    {
        return malloc(size);
    }

    internal static void lxa(void* ptr)
    {
        free(ptr);
    }

    internal static pugi.xml_node_struct* lxn(pugi.xml_node_struct* node, pugi.impl.v.xml_allocator* alloc, pugi.xml_node_type type)
    {
        pugi.xml_node_struct* result = lxk(alloc, type);
        if (result == null)
        {
            return null;
        }

        lxl(result, node);
        return result;
    }

    internal static pugi.xml_encoding lxs()
    {
        return pugi.xml_encoding.encoding_utf16_le;
    }

    internal static pugi.xml_encoding lxv(pugi.xml_encoding encoding, void* contents, ulong size)
    {
        if (encoding == pugi.xml_encoding.encoding_wchar)
        {
            return lxs();
        }

        if (encoding == pugi.xml_encoding.encoding_utf16)
        {
            return pugi.xml_encoding.encoding_utf16_le;
        }

        if (encoding == pugi.xml_encoding.encoding_utf32)
        {
            return pugi.xml_encoding.encoding_utf32_le;
        }

        if (encoding != pugi.xml_encoding.encoding_auto)
        {
            return encoding;
        }

        return lxu((byte*)contents, size);
    }
#endif
}
