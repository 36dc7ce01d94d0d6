using VELTATIA.Network;
using UniLib;

namespace AxManager
{
    partial class UC_ListCardForm
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.ListView listViewCard;

		/// <summary>
		/// 사용 중인 모든 리소스를 정리합니다.
		/// </summary>
		/// <param name="disposing">관리되는 리소스를 삭제해야 하면 true이고, 그렇지 않으면 false입니다.</param>
		protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		#region Windows Form Designer generated code

		/// <summary>
		/// 디자이너 지원에 필요한 메서드입니다. 
		/// 이 메서드의 내용을 코드 편집기로 수정하지 마세요.
		/// </summary>
		private void InitializeComponent()
        {
            this.listViewCard = new System.Windows.Forms.ListView();
            this.SuspendLayout();
            // 
            // listViewCard
            // 
            this.listViewCard.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewCard.HideSelection = false;
            this.listViewCard.Location = new System.Drawing.Point(20, 20);
            this.listViewCard.Margin = new System.Windows.Forms.Padding(0);
            this.listViewCard.Name = "listViewCard";
            this.listViewCard.Size = new System.Drawing.Size(1060, 500);
            this.listViewCard.TabIndex = 0;
            this.listViewCard.UseCompatibleStateImageBehavior = false;
            this.listViewCard.View = System.Windows.Forms.View.Details;
            this.listViewCard.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listViewCard_MouseDoubleClick);
            // 
            // UC_ListCardForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(18F, 38F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.RoyalBlue;
            this.ClientSize = new System.Drawing.Size(1100, 540);
            this.Controls.Add(this.listViewCard);
            this.Font = new System.Drawing.Font("Pretendard Variable", 16F);
            this.ForeColor = System.Drawing.Color.White;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Name = "UC_ListCardForm";
            this.Text = "UC_ListCard";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
