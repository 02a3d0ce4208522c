namespace OtoscopeForWindows
{
    partial class Otoscope
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Otoscope));
            this.menuItem8 = new System.Windows.Forms.MenuItem();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.zoomIn = new System.Windows.Forms.Button();
            this.zoomOut = new System.Windows.Forms.Button();
            this.capture = new System.Windows.Forms.Button();
            this.record = new System.Windows.Forms.Button();
            this.setup = new System.Windows.Forms.Button();
            this.imageReview = new System.Windows.Forms.Button();
            this.btn_return = new System.Windows.Forms.Button();
            this.reverse = new System.Windows.Forms.Button();
            this.forward = new System.Windows.Forms.Button();
            this.btn_zoom_out = new System.Windows.Forms.Button();
            this.btn_zoom_in = new System.Windows.Forms.Button();
            this.btn_videoResolution = new System.Windows.Forms.Button();
            this.btn_return2 = new System.Windows.Forms.Button();
            this.btn_save = new System.Windows.Forms.Button();
            this.btn_formate = new System.Windows.Forms.Button();
            this.btn_pictureResolution = new System.Windows.Forms.Button();
            this.panel_main = new System.Windows.Forms.Panel();
            this.trackBar1 = new System.Windows.Forms.TrackBar();
            this.panel_preview = new System.Windows.Forms.Panel();
            this.panel_setting = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.videoResolutionMenu = new System.Windows.Forms.ContextMenu();
            this.pictureResolutionMenu = new System.Windows.Forms.ContextMenu();
            this.videoResolutionMenu2 = new System.Windows.Forms.ContextMenu();
            this.panel_main.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).BeginInit();
            this.panel_preview.SuspendLayout();
            this.panel_setting.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // menuItem8
            // 
            this.menuItem8.Checked = true;
            this.menuItem8.Index = -1;
            resources.ApplyResources(this.menuItem8, "menuItem8");
            this.menuItem8.Click += new System.EventHandler(this.menuItem8_Click);
            // 
            // zoomIn
            // 
            resources.ApplyResources(this.zoomIn, "zoomIn");
            this.zoomIn.BackgroundImage = global::OtoscopeForWindows.Properties.Resources.Zoom_In;
            this.zoomIn.Name = "zoomIn";
            this.toolTip1.SetToolTip(this.zoomIn, resources.GetString("zoomIn.ToolTip"));
            this.zoomIn.UseVisualStyleBackColor = true;
            this.zoomIn.Click += new System.EventHandler(this.zoomIn_Click);
            // 
            // zoomOut
            // 
            resources.ApplyResources(this.zoomOut, "zoomOut");
            this.zoomOut.BackgroundImage = global::OtoscopeForWindows.Properties.Resources.Zoom_Out;
            this.zoomOut.Name = "zoomOut";
            this.toolTip1.SetToolTip(this.zoomOut, resources.GetString("zoomOut.ToolTip"));
            this.zoomOut.UseVisualStyleBackColor = true;
            this.zoomOut.Click += new System.EventHandler(this.zoomOut_Click);
            // 
            // capture
            // 
            resources.ApplyResources(this.capture, "capture");
            this.capture.BackgroundImage = global::OtoscopeForWindows.Properties.Resources.Take_Picture;
            this.capture.Name = "capture";
            this.toolTip1.SetToolTip(this.capture, resources.GetString("capture.ToolTip"));
            this.capture.UseVisualStyleBackColor = true;
            this.capture.Click += new System.EventHandler(this.capture_Click);
            // 
            // record
            // 
            resources.ApplyResources(this.record, "record");
            this.record.BackgroundImage = global::OtoscopeForWindows.Properties.Resources.Record_Video;
            this.record.Name = "record";
            this.toolTip1.SetToolTip(this.record, resources.GetString("record.ToolTip"));
            this.record.UseVisualStyleBackColor = true;
            this.record.Click += new System.EventHandler(this.record_Click);
            // 
            // setup
            // 
            resources.ApplyResources(this.setup, "setup");
            this.setup.BackgroundImage = global::OtoscopeForWindows.Properties.Resources.Setup;
            this.setup.Name = "setup";
            this.toolTip1.SetToolTip(this.setup, resources.GetString("setup.ToolTip"));
            this.setup.UseVisualStyleBackColor = true;
            this.setup.Click += new System.EventHandler(this.setup_Click);
            // 
            // imageReview
            // 
            resources.ApplyResources(this.imageReview, "imageReview");
            this.imageReview.BackgroundImage = global::OtoscopeForWindows.Properties.Resources.Review;
            this.imageReview.Name = "imageReview";
            this.toolTip1.SetToolTip(this.imageReview, resources.GetString("imageReview.ToolTip"));
            this.imageReview.UseVisualStyleBackColor = true;
            this.imageReview.Click += new System.EventHandler(this.imageReview_Click);
            // 
            // btn_return
            // 
            resources.ApplyResources(this.btn_return, "btn_return");
            this.btn_return.BackgroundImage = global::OtoscopeForWindows.Properties.Resources.Return;
            this.btn_return.Name = "btn_return";
            this.toolTip1.SetToolTip(this.btn_return, resources.GetString("btn_return.ToolTip"));
            this.btn_return.UseVisualStyleBackColor = true;
            this.btn_return.Click += new System.EventHandler(this.btn_return_onClicked);
            // 
            // reverse
            // 
            resources.ApplyResources(this.reverse, "reverse");
            this.reverse.BackgroundImage = global::OtoscopeForWindows.Properties.Resources.Reverse;
            this.reverse.Name = "reverse";
            this.toolTip1.SetToolTip(this.reverse, resources.GetString("reverse.ToolTip"));
            this.reverse.UseVisualStyleBackColor = true;
            this.reverse.Click += new System.EventHandler(this.reverse_Click);
            // 
            // forward
            // 
            resources.ApplyResources(this.forward, "forward");
            this.forward.BackgroundImage = global::OtoscopeForWindows.Properties.Resources.Forward;
            this.forward.Name = "forward";
            this.toolTip1.SetToolTip(this.forward, resources.GetString("forward.ToolTip"));
            this.forward.UseVisualStyleBackColor = true;
            this.forward.Click += new System.EventHandler(this.forward_Click);
            // 
            // btn_zoom_out
            // 
            resources.ApplyResources(this.btn_zoom_out, "btn_zoom_out");
            this.btn_zoom_out.BackgroundImage = global::OtoscopeForWindows.Properties.Resources.Zoom_Out;
            this.btn_zoom_out.Name = "btn_zoom_out";
            this.toolTip1.SetToolTip(this.btn_zoom_out, resources.GetString("btn_zoom_out.ToolTip"));
            this.btn_zoom_out.UseVisualStyleBackColor = true;
            this.btn_zoom_out.Click += new System.EventHandler(this.btn_zoom_out_onClicked);
            // 
            // btn_zoom_in
            // 
            resources.ApplyResources(this.btn_zoom_in, "btn_zoom_in");
            this.btn_zoom_in.BackgroundImage = global::OtoscopeForWindows.Properties.Resources.Zoom_In;
            this.btn_zoom_in.Name = "btn_zoom_in";
            this.toolTip1.SetToolTip(this.btn_zoom_in, resources.GetString("btn_zoom_in.ToolTip"));
            this.btn_zoom_in.UseVisualStyleBackColor = true;
            this.btn_zoom_in.Click += new System.EventHandler(this.btn_zoom_in_onClicked);
            // 
            // btn_videoResolution
            // 
            resources.ApplyResources(this.btn_videoResolution, "btn_videoResolution");
            this.btn_videoResolution.BackgroundImage = global::OtoscopeForWindows.Properties.Resources.Video_and_Photo_Resolution;
            this.btn_videoResolution.Name = "btn_videoResolution";
            this.toolTip1.SetToolTip(this.btn_videoResolution, resources.GetString("btn_videoResolution.ToolTip"));
            this.btn_videoResolution.UseVisualStyleBackColor = true;
            this.btn_videoResolution.Click += new System.EventHandler(this.btn_videoResolution_onClicked);
            // 
            // btn_return2
            // 
            resources.ApplyResources(this.btn_return2, "btn_return2");
            this.btn_return2.BackgroundImage = global::OtoscopeForWindows.Properties.Resources.Return;
            this.btn_return2.Name = "btn_return2";
            this.toolTip1.SetToolTip(this.btn_return2, resources.GetString("btn_return2.ToolTip"));
            this.btn_return2.UseVisualStyleBackColor = true;
            this.btn_return2.Click += new System.EventHandler(this.btn_return2_onClicked);
            // 
            // btn_save
            // 
            resources.ApplyResources(this.btn_save, "btn_save");
            this.btn_save.BackgroundImage = global::OtoscopeForWindows.Properties.Resources.Save;
            this.btn_save.Name = "btn_save";
            this.toolTip1.SetToolTip(this.btn_save, resources.GetString("btn_save.ToolTip"));
            this.btn_save.UseVisualStyleBackColor = true;
            this.btn_save.Click += new System.EventHandler(this.btn_save_onClicked);
            // 
            // btn_formate
            // 
            resources.ApplyResources(this.btn_formate, "btn_formate");
            this.btn_formate.BackgroundImage = global::OtoscopeForWindows.Properties.Resources.FileFormat;
            this.btn_formate.Name = "btn_formate";
            this.toolTip1.SetToolTip(this.btn_formate, resources.GetString("btn_formate.ToolTip"));
            this.btn_formate.UseVisualStyleBackColor = true;
            this.btn_formate.Click += new System.EventHandler(this.btn_formate_onClicked);
            // 
            // btn_pictureResolution
            // 
            resources.ApplyResources(this.btn_pictureResolution, "btn_pictureResolution");
            this.btn_pictureResolution.BackgroundImage = global::OtoscopeForWindows.Properties.Resources.Pictures1;
            this.btn_pictureResolution.Name = "btn_pictureResolution";
            this.toolTip1.SetToolTip(this.btn_pictureResolution, resources.GetString("btn_pictureResolution.ToolTip"));
            this.btn_pictureResolution.UseVisualStyleBackColor = true;
            this.btn_pictureResolution.Click += new System.EventHandler(this.btn_pictureResolution_onClicked);
            // 
            // panel_main
            // 
            resources.ApplyResources(this.panel_main, "panel_main");
            this.panel_main.Controls.Add(this.trackBar1);
            this.panel_main.Controls.Add(this.zoomIn);
            this.panel_main.Controls.Add(this.zoomOut);
            this.panel_main.Controls.Add(this.capture);
            this.panel_main.Controls.Add(this.record);
            this.panel_main.Controls.Add(this.setup);
            this.panel_main.Controls.Add(this.imageReview);
            this.panel_main.Name = "panel_main";
            // 
            // trackBar1
            // 
            resources.ApplyResources(this.trackBar1, "trackBar1");
            this.trackBar1.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.trackBar1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.trackBar1.Maximum = -2;
            this.trackBar1.Minimum = -7;
            this.trackBar1.Name = "trackBar1";
            this.trackBar1.TickStyle = System.Windows.Forms.TickStyle.Both;
            this.trackBar1.Value = -4;
            this.trackBar1.Scroll += new System.EventHandler(this.trackBar1_Scroll);
            // 
            // panel_preview
            // 
            resources.ApplyResources(this.panel_preview, "panel_preview");
            this.panel_preview.Controls.Add(this.btn_return);
            this.panel_preview.Controls.Add(this.reverse);
            this.panel_preview.Controls.Add(this.forward);
            this.panel_preview.Controls.Add(this.btn_zoom_out);
            this.panel_preview.Controls.Add(this.btn_zoom_in);
            this.panel_preview.Name = "panel_preview";
            // 
            // panel_setting
            // 
            resources.ApplyResources(this.panel_setting, "panel_setting");
            this.panel_setting.Controls.Add(this.btn_videoResolution);
            this.panel_setting.Controls.Add(this.btn_return2);
            this.panel_setting.Controls.Add(this.btn_save);
            this.panel_setting.Controls.Add(this.btn_formate);
            this.panel_setting.Name = "panel_setting";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // videoResolutionMenu
            // 
            this.videoResolutionMenu.Popup += new System.EventHandler(this.videoResolutionMenu_Popup);
            // 
            // Otoscope
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel_preview);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.panel_main);
            this.Controls.Add(this.panel_setting);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "Otoscope";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Otoscope_Closing);
            this.Load += new System.EventHandler(this.Otoscope_Load);
            this.panel_main.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).EndInit();
            this.panel_preview.ResumeLayout(false);
            this.panel_setting.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Button imageReview;
        private System.Windows.Forms.Button record;
        private System.Windows.Forms.Button capture;
        private System.Windows.Forms.Button zoomOut;
        private System.Windows.Forms.Button zoomIn;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.MenuItem menuItem8;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Panel panel_main;
        private System.Windows.Forms.Button btn_return2;
        private System.Windows.Forms.Button btn_formate;
        private System.Windows.Forms.Button btn_save;
        private System.Windows.Forms.Button btn_videoResolution;
        private System.Windows.Forms.Button btn_pictureResolution;
        private System.Windows.Forms.Panel panel_preview;
        private System.Windows.Forms.Panel panel_setting;
        private System.Windows.Forms.ContextMenu videoResolutionMenu;
        private System.Windows.Forms.ContextMenu pictureResolutionMenu;
        private System.Windows.Forms.Button setup;
        private System.Windows.Forms.Button btn_return;
        private System.Windows.Forms.Button reverse;
        private System.Windows.Forms.Button forward;
        private System.Windows.Forms.Button btn_zoom_out;
        private System.Windows.Forms.Button btn_zoom_in;
        private System.Windows.Forms.ContextMenu videoResolutionMenu2;
        private System.Windows.Forms.TrackBar trackBar1;
    }
}
