#pragma warning disable 1591

#pragma warning disable 436

namespace WindowsApplication1
{
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public partial class Form1 : global::System.Windows.Forms.Form
    {
        private global::System.ComponentModel.IContainer components;

        [global::System.Diagnostics.DebuggerNonUserCode()]
        public Form1() : base()
        {
            this.Load += new global::System.EventHandler(Form1_Load);
            __ENCAddToList(this);
            InitializeComponent();
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private static void __ENCAddToList(object value)
        {
            var list = __ENCList;
            lock (list)
            {
                if (list.Count == list.Capacity)
                {
                    int num = 0;
                    int num2 = checked(list.Count - 1);
                    for (int i = 0; i <= num2; i++)
                    {
                        if (list[i].IsAlive)
                        {
                            if (i != num)
                            {
                                list[num] = list[i];
                            }
                            num = checked(num + 1);
                        }
                    }

                    list.RemoveRange(num, checked(list.Count - num));
                    list.Capacity = list.Count;
                }

                list.Add(new global::System.WeakReference(global::System.Runtime.CompilerServices.RuntimeHelpers.GetObjectValue(value)));
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components is object)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        [global::System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            var resources = new global::System.ComponentModel.ComponentResourceManager(typeof(Form1));
            TextBox1 = new global::System.Windows.Forms.TextBox();
            TextBox2 = new global::System.Windows.Forms.TextBox();
            Label1 = new global::System.Windows.Forms.Label();
            Label2 = new global::System.Windows.Forms.Label();
            Button1 = new global::System.Windows.Forms.Button();
            WebBrowser1 = new global::System.Windows.Forms.WebBrowser();
            Button2 = new global::System.Windows.Forms.Button();
            TextBox3 = new global::System.Windows.Forms.TextBox();
            Label4 = new global::System.Windows.Forms.Label();
            FolderBrowserDialog1 = new global::System.Windows.Forms.FolderBrowserDialog();
            Button3 = new global::System.Windows.Forms.Button();
            Button4 = new global::System.Windows.Forms.Button();
            DateTimePicker1 = new global::System.Windows.Forms.DateTimePicker();
            Label3 = new global::System.Windows.Forms.Label();
            ListBox1 = new global::System.Windows.Forms.ListBox();
            SuspendLayout();
            // 
            // TextBox1
            // 
            TextBox1.Location = new global::System.Drawing.Point(12, 26);
            TextBox1.Name = "TextBox1";
            TextBox1.Size = new global::System.Drawing.Size(121, 20);
            TextBox1.TabIndex = 0;
            // 
            // TextBox2
            // 
            TextBox2.Location = new global::System.Drawing.Point(140, 26);
            TextBox2.Name = "TextBox2";
            TextBox2.Size = new global::System.Drawing.Size(81, 20);
            TextBox2.TabIndex = 1;
            // 
            // Label1
            // 
            Label1.AutoSize = true;
            Label1.Location = new global::System.Drawing.Point(12, 9);
            Label1.Name = "Label1";
            Label1.Size = new global::System.Drawing.Size(28, 13);
            Label1.TabIndex = 2;
            Label1.Text = "RFC";
            // 
            // Label2
            // 
            Label2.AutoSize = true;
            Label2.Location = new global::System.Drawing.Point(140, 10);
            Label2.Name = "Label2";
            Label2.Size = new global::System.Drawing.Size(81, 13);
            Label2.TabIndex = 3;
            Label2.Text = "CONTRASEÑA";
            // 
            // Button1
            // 
            Button1.Location = new global::System.Drawing.Point(236, 17);
            Button1.Name = "Button1";
            Button1.Size = new global::System.Drawing.Size(45, 27);
            Button1.TabIndex = 5;
            Button1.Text = "Entrar";
            Button1.UseVisualStyleBackColor = true;
            // 
            // WebBrowser1
            // 
            WebBrowser1.Location = new global::System.Drawing.Point(12, 52);
            WebBrowser1.MinimumSize = new global::System.Drawing.Size(20, 20);
            WebBrowser1.Name = "WebBrowser1";
            WebBrowser1.Size = new global::System.Drawing.Size(1088, 550);
            WebBrowser1.TabIndex = 6;
            // 
            // Button2
            // 
            Button2.Location = new global::System.Drawing.Point(941, 17);
            Button2.Name = "Button2";
            Button2.Size = new global::System.Drawing.Size(97, 27);
            Button2.TabIndex = 9;
            Button2.Text = "Descargar";
            Button2.UseVisualStyleBackColor = true;
            // 
            // TextBox3
            // 
            TextBox3.Location = new global::System.Drawing.Point(316, 26);
            TextBox3.Name = "TextBox3";
            TextBox3.ReadOnly = true;
            TextBox3.Size = new global::System.Drawing.Size(573, 20);
            TextBox3.TabIndex = 11;
            // 
            // Label4
            // 
            Label4.AutoSize = true;
            Label4.Location = new global::System.Drawing.Point(316, 10);
            Label4.Name = "Label4";
            Label4.Size = new global::System.Drawing.Size(154, 13);
            Label4.TabIndex = 12;
            Label4.Text = "DIRECTORIO DE DESCARGA";
            // 
            // Button3
            // 
            Button3.Location = new global::System.Drawing.Point(894, 19);
            Button3.Name = "Button3";
            Button3.Size = new global::System.Drawing.Size(44, 27);
            Button3.TabIndex = 13;
            Button3.Text = "...";
            Button3.UseVisualStyleBackColor = true;
            // 
            // Button4
            // 
            Button4.Location = new global::System.Drawing.Point(392, 86);
            Button4.Name = "Button4";
            Button4.Size = new global::System.Drawing.Size(72, 27);
            Button4.TabIndex = 14;
            Button4.Text = "Consultar";
            Button4.UseVisualStyleBackColor = true;
            Button4.Visible = false;
            // 
            // DateTimePicker1
            // 
            DateTimePicker1.Format = global::System.Windows.Forms.DateTimePickerFormat.Short;
            DateTimePicker1.Location = new global::System.Drawing.Point(294, 95);
            DateTimePicker1.Name = "DateTimePicker1";
            DateTimePicker1.Size = new global::System.Drawing.Size(91, 20);
            DateTimePicker1.TabIndex = 7;
            DateTimePicker1.Visible = false;
            // 
            // Label3
            // 
            Label3.AutoSize = true;
            Label3.Location = new global::System.Drawing.Point(291, 79);
            Label3.Name = "Label3";
            Label3.Size = new global::System.Drawing.Size(42, 13);
            Label3.TabIndex = 8;
            Label3.Text = "FECHA";
            Label3.Visible = false;
            // 
            // ListBox1
            // 
            ListBox1.FormattingEnabled = true;
            ListBox1.Location = new global::System.Drawing.Point(24, 79);
            ListBox1.Name = "ListBox1";
            ListBox1.Size = new global::System.Drawing.Size(510, 69);
            ListBox1.TabIndex = 15;
            // 
            // Form1
            // 
            AutoScaleDimensions = new global::System.Drawing.SizeF(6.0f, 13.0f);
            AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            BackColor = global::System.Drawing.Color.White;
            ClientSize = new global::System.Drawing.Size(1112, 475);
            Controls.Add(Button3);
            Controls.Add(Label4);
            Controls.Add(TextBox3);
            Controls.Add(Button2);
            Controls.Add(WebBrowser1);
            Controls.Add(Button1);
            Controls.Add(Label2);
            Controls.Add(Label1);
            Controls.Add(TextBox2);
            Controls.Add(TextBox1);
            Controls.Add(Button4);
            Controls.Add(Label3);
            Controls.Add(DateTimePicker1);
            Controls.Add(ListBox1);
            Icon = (global::System.Drawing.Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            Name = "Form1";
            Text = "Descarga Masiva de XML del SAT";
            WindowState = global::System.Windows.Forms.FormWindowState.Maximized;
            ResumeLayout(false);
            PerformLayout();
        }

        private static global::System.Collections.Generic.List<global::System.WeakReference> __ENCList = new global::System.Collections.Generic.List<global::System.WeakReference>();
        internal virtual global::System.Windows.Forms.TextBox TextBox1 { get; set; }

        internal virtual global::System.Windows.Forms.TextBox TextBox2 { get; set; }

        internal virtual global::System.Windows.Forms.Label Label1 { get; set; }

        internal virtual global::System.Windows.Forms.Label Label2 { get; set; }

        internal virtual global::System.Windows.Forms.Button Button1
        {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _Button1;
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                global::System.EventHandler obj = Button1_Click;
                if (_Button1 is object)
                {
                    _Button1.Click -= obj;
                }

                _Button1 = value;
                if (_Button1 is object)
                {
                    _Button1.Click += obj;
                }
            }
        }

        private global::System.Windows.Forms.Button _Button1;

        internal virtual global::System.Windows.Forms.WebBrowser WebBrowser1
        {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _WebBrowser1;
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                global::System.Windows.Forms.WebBrowserDocumentCompletedEventHandler obj = WebBrowser1_DocumentCompleted;
                global::System.Windows.Forms.WebBrowserDocumentCompletedEventHandler obj1 = WebBrowser1_DocumentCompleted1;
                if (_WebBrowser1 is object)
                {
                    _WebBrowser1.DocumentCompleted -= obj;
                    _WebBrowser1.DocumentCompleted -= obj1;
                }

                _WebBrowser1 = value;
                if (_WebBrowser1 is object)
                {
                    _WebBrowser1.DocumentCompleted += obj;
                    _WebBrowser1.DocumentCompleted += obj1;
                }
            }
        }

        private global::System.Windows.Forms.WebBrowser _WebBrowser1;

        internal virtual global::System.Windows.Forms.Button Button2
        {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _Button2;
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                global::System.EventHandler obj = Button2_Click;
                if (_Button2 is object)
                {
                    _Button2.Click -= obj;
                }

                _Button2 = value;
                if (_Button2 is object)
                {
                    _Button2.Click += obj;
                }
            }
        }

        private global::System.Windows.Forms.Button _Button2;

        internal virtual global::System.Windows.Forms.TextBox TextBox3 { get; set; }

        internal virtual global::System.Windows.Forms.Label Label4 { get; set; }

        internal virtual global::System.Windows.Forms.FolderBrowserDialog FolderBrowserDialog1 { get; set; }

        internal virtual global::System.Windows.Forms.Button Button3
        {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _Button3;
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                global::System.EventHandler obj = Button3_Click;
                if (_Button3 is object)
                {
                    _Button3.Click -= obj;
                }

                _Button3 = value;
                if (_Button3 is object)
                {
                    _Button3.Click += obj;
                }
            }
        }

        private global::System.Windows.Forms.Button _Button3;

        internal virtual global::System.Windows.Forms.Button Button4
        {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _Button4;
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                global::System.EventHandler obj = Button4_Click;
                if (_Button4 is object)
                {
                    _Button4.Click -= obj;
                }

                _Button4 = value;
                if (_Button4 is object)
                {
                    _Button4.Click += obj;
                }
            }
        }

        private global::System.Windows.Forms.Button _Button4;

        internal virtual global::System.Windows.Forms.DateTimePicker DateTimePicker1 { get; set; }

        internal virtual global::System.Windows.Forms.Label Label3 { get; set; }

        internal virtual global::System.Windows.Forms.ListBox ListBox1 { get; set; }
    }
}
