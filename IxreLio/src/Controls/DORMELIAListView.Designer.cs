namespace IxreLio.Controls
{
	partial class DORMELIAListView
	{
		/// <summary> 
		/// Обязательная переменная конструктора.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Освободить все используемые ресурсы.
		/// </summary>
		/// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Код, автоматически созданный в реализации компонентов

		/// <summary> 
		/// Требуемый метод для поддержки конструктора — не изменяйте 
		/// содержимое этого метода с помощью редактора кода.
		/// </summary>
		private void InitializeComponent()
		{
			this.scrollBar = new global::IxreLio.RoundedPanel();
			this.slider = new global::IxreLio.RoundedPanel();
			this.scrollBar.SuspendLayout();
			this.SuspendLayout();
			// 
			// scrollBar
			// 
			this.scrollBar.BackColor = System.Drawing.Color.Transparent;
			this.scrollBar.BorderColor = System.Drawing.Color.White;
			this.scrollBar.Controls.Add(this.slider);
			this.scrollBar.Location = new System.Drawing.Point(146, 0);
			this.scrollBar.Name = "scrollBar";
			this.scrollBar.Radius = 20;
			this.scrollBar.Size = new System.Drawing.Size(36, 173);
			this.scrollBar.TabIndex = 2;
			this.scrollBar.Thickness = 5F;
			this.scrollBar.MouseClick += new System.Windows.Forms.MouseEventHandler(this.scrollBar_MouseClick);
			// 
			// slider
			// 
			this.slider.BorderColor = System.Drawing.Color.White;
			this.slider.Location = new System.Drawing.Point(8, 61);
			this.slider.Name = "slider";
			this.slider.Radius = 20;
			this.slider.Size = new System.Drawing.Size(22, 36);
			this.slider.TabIndex = 2;
			this.slider.Thickness = 5F;
			this.slider.MouseDown += new System.Windows.Forms.MouseEventHandler(this.slider_MouseDown);
			this.slider.MouseMove += new System.Windows.Forms.MouseEventHandler(this.slider_MouseMove);
			this.slider.MouseUp += new System.Windows.Forms.MouseEventHandler(this.slider_MouseUp);
			// 
			// DORMELIAListView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.scrollBar);
			this.Name = "DORMELIAListView";
			this.Size = new System.Drawing.Size(182, 173);
			this.Load += new System.EventHandler(this.DORMELIAListView_Load);
			this.scrollBar.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private RoundedPanel scrollBar;
		private RoundedPanel slider;
	}
}
