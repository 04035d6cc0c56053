using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Ralmezo.OTS.Excel.Client.Forms;

public sealed partial class StrategyWorkspaceForm : OtsBaseForm
{
    /// <summary>
    /// Builds both tab pages, the instances grid and the action bar; layouts stay suspended until
    /// the end.
    /// </summary>
    private void InitializeComponent()
    {
            tlpWorkspaceLayout = new TableLayoutPanel();
            gbDefinitionSelector = new GroupBox();
            tlpTopSelectorFields = new TableLayoutPanel();
            lblDefinitionsTitle = new Label();
            cmbDefinitions = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, BackColor = Color.White, Font = labelFont, ForeColor = Color.Black, Dock = DockStyle.Fill, Margin = new Padding(0) };
            lblDefTypeTitle = new Label();
            txtDefType = new TextBox { Font = labelFont, BackColor = Color.White, ForeColor = Color.Black, BorderStyle = BorderStyle.FixedSingle, Dock = DockStyle.Fill, Margin = new Padding(4, 0, 4, 0) };
            lblDefModuleTitle = new Label();
            txtDefModule = new TextBox { Font = labelFont, BackColor = Color.White, ForeColor = Color.Black, BorderStyle = BorderStyle.FixedSingle, Dock = DockStyle.Fill, Margin = new Padding(4, 0, 4, 0) };
            lblDefVersionTitle = new Label();
            txtDefVersion = new TextBox { Font = labelFont, BackColor = Color.White, ForeColor = Color.Black, BorderStyle = BorderStyle.FixedSingle, Dock = DockStyle.Fill, Margin = new Padding(4, 0, 4, 0) };
            lblDefDescription = new Label();
            tabLegsContainer = new TabControl();
            riskPage = new TabPage();
            telemetryPage = new TabPage();
            gbActiveInstancesContainer = new GroupBox();
            dgvActiveInstances = new DataGridView();
            pnlBottomActions = new Panel();
            btnClear = new Button();
            btnDefaults = new Button();
            btnCreate = new Button();
            btnLifecycleStart = new Button();
            btnLifecyclePause = new Button();
            btnLifecycleStop = new Button();
            btnUpdate = new Button();
            btnUnload = new Button();
            btnClose = new Button();

            // Controls for Risk Management tab page
            tlpRiskManagement = new TableLayoutPanel();
            lblSecPortfolio = new Label();
            lblLinePortfolio = new Label();
            lblSecExposure = new Label();
            lblLineExposure = new Label();
            lblSecOrderLimits = new Label();
            lblLineOrderLimits = new Label();
            lblRiskInstanceNameTitle = new Label();
            txtInstanceName = new TextBox { Font = labelFont, BackColor = Color.White, ForeColor = Color.Black, BorderStyle = BorderStyle.FixedSingle, Dock = DockStyle.Fill, Margin = new Padding(0) };
            lblRiskPortfolioTitle = new Label();
            cmbPortfolio = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, BackColor = Color.White, ForeColor = Color.Black, Dock = DockStyle.Fill, Margin = new Padding(0) };
            lblRiskBaseCurrencyTitle = new Label();
            txtBaseCurrency = new TextBox { Font = labelFont, BackColor = Color.White, ForeColor = Color.Black, BorderStyle = BorderStyle.FixedSingle, Dock = DockStyle.Fill, Margin = new Padding(0) };
            lblRiskMaxSessionProfitTitle = new Label();
            numMaxSessionProfit = new NumericUpDown { TextAlign = HorizontalAlignment.Right, Minimum = 0m, Maximum = 9999999999m, DecimalPlaces = 2, Increment = 0.01m, ThousandsSeparator = true, BackColor = Color.White, ForeColor = Color.Black, BorderStyle = BorderStyle.FixedSingle, Dock = DockStyle.Fill, Font = monoFont, Margin = new Padding(0) };
            lblRiskMaxNotionalExposureTitle = new Label();
            numMaxNotionalExposure = new NumericUpDown { TextAlign = HorizontalAlignment.Right, Minimum = 0m, Maximum = 9999999999m, DecimalPlaces = 2, Increment = 0.01m, ThousandsSeparator = true, BackColor = Color.White, ForeColor = Color.Black, BorderStyle = BorderStyle.FixedSingle, Dock = DockStyle.Fill, Font = monoFont, Margin = new Padding(0) };
            lblRiskMaxSessionLossTitle = new Label();
            numMaxSessionLoss = new NumericUpDown { TextAlign = HorizontalAlignment.Right, Minimum = 0m, Maximum = 9999999999m, DecimalPlaces = 2, Increment = 0.01m, ThousandsSeparator = true, BackColor = Color.White, ForeColor = Color.Black, BorderStyle = BorderStyle.FixedSingle, Dock = DockStyle.Fill, Font = monoFont, Margin = new Padding(0) };
            chkAutoStopOnSessionLoss = new CheckBox { Font = titleFont, ForeColor = Color.Black, Dock = DockStyle.Fill, Margin = new Padding(0, 4, 0, 0) };
            lblRiskMaxOpenOrdersTitle = new Label();
            numMaxOpenOrders = new NumericUpDown { TextAlign = HorizontalAlignment.Right, Minimum = 0m, Maximum = 100000m, DecimalPlaces = 0, Increment = 1m, ThousandsSeparator = true, BackColor = Color.White, ForeColor = Color.Black, BorderStyle = BorderStyle.FixedSingle, Dock = DockStyle.Fill, Font = monoFont, Margin = new Padding(0) };
            lblRiskMaxConsecutiveRejectionsTitle = new Label();
            numMaxConsecutiveRejections = new NumericUpDown { TextAlign = HorizontalAlignment.Right, Minimum = 0m, Maximum = 100m, DecimalPlaces = 0, Increment = 1m, ThousandsSeparator = true, BackColor = Color.White, ForeColor = Color.Black, BorderStyle = BorderStyle.FixedSingle, Dock = DockStyle.Fill, Font = monoFont, Margin = new Padding(0) };
            lblRiskMaxMarketDataLatencyTitle = new Label();
            numMaxMarketDataLatencyMs = new NumericUpDown { TextAlign = HorizontalAlignment.Right, Minimum = 0m, Maximum = 120000m, DecimalPlaces = 0, Increment = 1m, ThousandsSeparator = true, BackColor = Color.White, ForeColor = Color.Black, BorderStyle = BorderStyle.FixedSingle, Dock = DockStyle.Fill, Font = monoFont, Margin = new Padding(0) };
            pnlCellInstanceName = new TableLayoutPanel();
            pnlCellPortfolio = new TableLayoutPanel();
            pnlCellBaseCurrency = new TableLayoutPanel();
            pnlCellMaxSessionProfit = new TableLayoutPanel();
            pnlCellMaxNotionalExposure = new TableLayoutPanel();
            pnlCellMaxSessionLoss = new TableLayoutPanel();
            pnlCellAutoStopSessionLoss = new TableLayoutPanel();
            pnlCellMaxOpenOrders = new TableLayoutPanel();
            pnlCellMaxConsecutiveRejections = new TableLayoutPanel();
            pnlCellMaxMarketDataLatency = new TableLayoutPanel();

            // Controls for Strategy Telemetry Status Board tab page
            tlpTelemetryLayout = new TableLayoutPanel();
            lblSecTelemetry = new Label();
            lblLineTelemetry = new Label();
            lblSecMetrics = new Label();
            lblLineMetrics = new Label();
            lblSecTimestamps = new Label();
            lblLineTimestamps = new Label();
            lblTelemetryInstanceNameTitle = new Label();
            lblStatusTitle = new Label();
            lblObjectivePnlTitle = new Label();
            lblRealizedPnlTitle = new Label();
            lblUnrealizedPnlTitle = new Label();
            lblOrdersTitle = new Label();
            lblLastOrderAtTitle = new Label();
            lblTradesTitle = new Label();
            lblLastTradeAtTitle = new Label();
            lblTelemetryInstanceNameValue = new Label();
            lblStatusValue = new Label();
            lblObjectivePnlValue = new Label();
            lblRealizedPnlValue = new Label();
            lblUnrealizedPnlValue = new Label();
            lblOrdersValue = new Label();
            lblLastOrderValue = new Label();
            lblTradesValue = new Label();
            lblLastTradeValue = new Label();
            lblStatusMessageValue = new TextBox();

            pnlCellTelInstanceName = new TableLayoutPanel();
            pnlCellTelStatus = new TableLayoutPanel();
            pnlCellTelObjectivePnl = new TableLayoutPanel();
            pnlCellTelRealizedPnl = new TableLayoutPanel();
            pnlCellTelUnrealizedPnl = new TableLayoutPanel();
            pnlCellTelTrades = new TableLayoutPanel();
            pnlCellTelOrders = new TableLayoutPanel();
            pnlCellTelLastOrder = new TableLayoutPanel();
            pnlCellTelLastTrade = new TableLayoutPanel();
            pnlCellStatusMessage = new TableLayoutPanel();

            tlpWorkspaceLayout.SuspendLayout();
            gbDefinitionSelector.SuspendLayout();
            tlpTopSelectorFields.SuspendLayout();
            tabLegsContainer.SuspendLayout();
            riskPage.SuspendLayout();
            telemetryPage.SuspendLayout();
            tlpRiskManagement.SuspendLayout();
            tlpTelemetryLayout.SuspendLayout();
            gbActiveInstancesContainer.SuspendLayout();
            ((ISupportInitialize)dgvActiveInstances).BeginInit();
            pnlBottomActions.SuspendLayout();
            ((ISupportInitialize)numMaxSessionLoss).BeginInit();
            ((ISupportInitialize)numMaxNotionalExposure).BeginInit();
            ((ISupportInitialize)numMaxSessionProfit).BeginInit();
            ((ISupportInitialize)numMaxOpenOrders).BeginInit();
            ((ISupportInitialize)numMaxConsecutiveRejections).BeginInit();
            ((ISupportInitialize)numMaxMarketDataLatencyMs).BeginInit();
            pnlCellInstanceName.SuspendLayout();
            pnlCellPortfolio.SuspendLayout();
            pnlCellBaseCurrency.SuspendLayout();
            pnlCellMaxSessionProfit.SuspendLayout();
            pnlCellMaxNotionalExposure.SuspendLayout();
            pnlCellMaxSessionLoss.SuspendLayout();
            pnlCellMaxOpenOrders.SuspendLayout();
            pnlCellMaxConsecutiveRejections.SuspendLayout();
            pnlCellMaxMarketDataLatency.SuspendLayout();
            pnlCellTelInstanceName.SuspendLayout();
            pnlCellTelStatus.SuspendLayout();
            pnlCellTelObjectivePnl.SuspendLayout();
            pnlCellTelRealizedPnl.SuspendLayout();
            pnlCellTelUnrealizedPnl.SuspendLayout();
            pnlCellTelTrades.SuspendLayout();
            pnlCellTelOrders.SuspendLayout();
            pnlCellTelLastOrder.SuspendLayout();
            pnlCellTelLastTrade.SuspendLayout();
            pnlCellStatusMessage.SuspendLayout();
            SuspendLayout();

            // 
            // StrategyWorkspaceForm
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1084, 761);
            Controls.Add(tlpWorkspaceLayout);
            MinimumSize = new Size(1100, 800);
            Name = "StrategyWorkspaceForm";
            Text = "Ralmezo OTS - HFT Strategy Control & Workspace Cockpit";

            // 
            // tlpWorkspaceLayout (Main Container)
            // 
            tlpWorkspaceLayout.ColumnCount = 1;
            tlpWorkspaceLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tlpWorkspaceLayout.Controls.Add(gbDefinitionSelector, 0, 0);
            tlpWorkspaceLayout.Controls.Add(tabLegsContainer, 0, 1);
            tlpWorkspaceLayout.Controls.Add(gbActiveInstancesContainer, 0, 2);
            tlpWorkspaceLayout.Dock = DockStyle.Fill;
            tlpWorkspaceLayout.BackColor = Color.Bisque;
            tlpWorkspaceLayout.Location = new Point(0, 0);
            tlpWorkspaceLayout.Name = "tlpWorkspaceLayout";
            tlpWorkspaceLayout.RowCount = 3;
            tlpWorkspaceLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 110F));
            tlpWorkspaceLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tlpWorkspaceLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 170F));
            tlpWorkspaceLayout.Size = new Size(1084, 761);

            // 
            // gbDefinitionSelector
            // 
            gbDefinitionSelector.Controls.Add(tlpTopSelectorFields);
            gbDefinitionSelector.Controls.Add(lblDefDescription);
            gbDefinitionSelector.Dock = DockStyle.Fill;
            gbDefinitionSelector.Font = titleFont;
            gbDefinitionSelector.BackColor = Color.FloralWhite;
            gbDefinitionSelector.Location = new Point(3, 3);
            gbDefinitionSelector.Name = "gbDefinitionSelector";
            gbDefinitionSelector.Size = new Size(1078, 104);
            gbDefinitionSelector.Text = "Strategy Definition Schema Selector";

            // 
            // tlpTopSelectorFields
            // 
            tlpTopSelectorFields.ColumnCount = 4;
            tlpTopSelectorFields.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 35F));
            tlpTopSelectorFields.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 15F));
            tlpTopSelectorFields.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 35F));
            tlpTopSelectorFields.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 15F));
            tlpTopSelectorFields.Controls.Add(lblDefinitionsTitle, 0, 0);
            tlpTopSelectorFields.Controls.Add(lblDefTypeTitle, 1, 0);
            tlpTopSelectorFields.Controls.Add(lblDefModuleTitle, 2, 0);
            tlpTopSelectorFields.Controls.Add(lblDefVersionTitle, 3, 0);
            tlpTopSelectorFields.Controls.Add(cmbDefinitions, 0, 1);
            tlpTopSelectorFields.Controls.Add(txtDefType, 1, 1);
            tlpTopSelectorFields.Controls.Add(txtDefModule, 2, 1);
            tlpTopSelectorFields.Controls.Add(txtDefVersion, 3, 1);
            tlpTopSelectorFields.Dock = DockStyle.Top;
            tlpTopSelectorFields.Location = new Point(3, 19);
            tlpTopSelectorFields.Name = "tlpTopSelectorFields";
            tlpTopSelectorFields.RowCount = 2;
            tlpTopSelectorFields.RowStyles.Add(new RowStyle(SizeType.Absolute, 18F));
            tlpTopSelectorFields.RowStyles.Add(new RowStyle(SizeType.Absolute, 23F));
            tlpTopSelectorFields.Size = new Size(1072, 42);

            // lblDefinitionsTitle
            lblDefinitionsTitle.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblDefinitionsTitle.AutoSize = true;
            lblDefinitionsTitle.Font = titleFont;
            lblDefinitionsTitle.Text = "Select Strategy Definition:";

            // cmbDefinitions
            cmbDefinitions.Dock = DockStyle.Fill;
            cmbDefinitions.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbDefinitions.Font = labelFont;
            cmbDefinitions.Size = new Size(369, 23);

            // lblDefTypeTitle
            lblDefTypeTitle.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblDefTypeTitle.AutoSize = true;
            lblDefTypeTitle.Font = titleFont;
            lblDefTypeTitle.Text = "Type:";

            // txtDefType
            txtDefType.Dock = DockStyle.Fill;
            txtDefType.Font = labelFont;
            txtDefType.ReadOnly = true;

            // lblDefModuleTitle
            lblDefModuleTitle.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblDefModuleTitle.AutoSize = true;
            lblDefModuleTitle.Font = titleFont;
            lblDefModuleTitle.Text = "Module Plugin:";

            // txtDefModule
            txtDefModule.Dock = DockStyle.Fill;
            txtDefModule.Font = labelFont;
            txtDefModule.ReadOnly = true;

            // lblDefVersionTitle
            lblDefVersionTitle.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblDefVersionTitle.AutoSize = true;
            lblDefVersionTitle.Font = titleFont;
            lblDefVersionTitle.Text = "Schema Version:";

            // txtDefVersion
            txtDefVersion.Dock = DockStyle.Fill;
            txtDefVersion.Font = labelFont;
            txtDefVersion.ReadOnly = true;

            // lblDefDescription
            lblDefDescription.AutoSize = true;
            lblDefDescription.Font = labelItalicFont;
            lblDefDescription.ForeColor = Color.Gray;
            lblDefDescription.Location = new Point(6, 68);
            lblDefDescription.Text = "Singleton strategy definition for active algorithm schema metadata tracks.";

            // 
            // tabLegsContainer
            // 
            tabLegsContainer.Controls.Add(telemetryPage);
            tabLegsContainer.Controls.Add(riskPage);
            tabLegsContainer.Dock = DockStyle.Fill;
            tabLegsContainer.Location = new Point(3, 113);
            tabLegsContainer.Name = "tabLegsContainer";
            tabLegsContainer.SelectedIndex = 0;
            tabLegsContainer.Size = new Size(1078, 415);

            // 
            // riskPage
            // 
            riskPage.BackColor = Color.FloralWhite;
            riskPage.Controls.Add(tlpRiskManagement);
            riskPage.Location = new Point(4, 24);
            riskPage.Name = "riskPage";
            riskPage.Padding = new Padding(6);
            riskPage.Size = new Size(1070, 387);
            riskPage.Text = "Global Risk Management";

            #region Risk Management Table Setup

            // 
            // tlpRiskManagement
            // 

            // Page Section 1: Portfolio ^& Profit
            lblSecPortfolio.AutoSize = true;
            lblSecPortfolio.Font = titleFont;
            lblSecPortfolio.ForeColor = Color.DimGray;
            lblSecPortfolio.Margin = new Padding(4, 16, 4, 2);
            lblSecPortfolio.Text = "PORTFOLIO && PROFIT";

            lblLinePortfolio.BackColor = Color.LightGray;
            lblLinePortfolio.Height = 1;
            lblLinePortfolio.Dock = DockStyle.Fill;
            lblLinePortfolio.Margin = new Padding(4, 0, 4, 8);

            pnlCellInstanceName.ColumnCount = 1;
            pnlCellInstanceName.RowCount = 2;
            pnlCellInstanceName.Dock = DockStyle.Fill;
            pnlCellInstanceName.Margin = new Padding(4, 4, 4, 8);
            pnlCellInstanceName.RowStyles.Add(new RowStyle(SizeType.Absolute, 18F));
            pnlCellInstanceName.RowStyles.Add(new RowStyle(SizeType.Absolute, 23F));
            lblRiskInstanceNameTitle.Dock = DockStyle.Fill;
            lblRiskInstanceNameTitle.AutoSize = true;
            lblRiskInstanceNameTitle.Font = titleFont;
            lblRiskInstanceNameTitle.TextAlign = ContentAlignment.BottomLeft;
            lblRiskInstanceNameTitle.Margin = new Padding(0, 0, 0, 2);
            lblRiskInstanceNameTitle.Text = "Instance Name:";
            pnlCellInstanceName.Controls.Add(lblRiskInstanceNameTitle, 0, 0);
            pnlCellInstanceName.Controls.Add(txtInstanceName, 0, 1);
            pnlCellInstanceName.ResumeLayout(false);
            pnlCellInstanceName.PerformLayout();

            pnlCellBaseCurrency.ColumnCount = 1;
            pnlCellBaseCurrency.RowCount = 2;
            pnlCellBaseCurrency.Dock = DockStyle.Fill;
            pnlCellBaseCurrency.Margin = new Padding(4, 4, 4, 8);
            pnlCellBaseCurrency.RowStyles.Add(new RowStyle(SizeType.Absolute, 18F));
            pnlCellBaseCurrency.RowStyles.Add(new RowStyle(SizeType.Absolute, 23F));
            lblRiskBaseCurrencyTitle.Dock = DockStyle.Fill;
            lblRiskBaseCurrencyTitle.AutoSize = true;
            lblRiskBaseCurrencyTitle.Font = titleFont;
            lblRiskBaseCurrencyTitle.TextAlign = ContentAlignment.BottomLeft;
            lblRiskBaseCurrencyTitle.Margin = new Padding(0, 0, 0, 2);
            lblRiskBaseCurrencyTitle.Text = "Base Currency:";
            pnlCellBaseCurrency.Controls.Add(lblRiskBaseCurrencyTitle, 0, 0);
            pnlCellBaseCurrency.Controls.Add(txtBaseCurrency, 0, 1);
            pnlCellBaseCurrency.ResumeLayout(false);
            pnlCellBaseCurrency.PerformLayout();

            pnlCellMaxSessionProfit.ColumnCount = 1;
            pnlCellMaxSessionProfit.RowCount = 2;
            pnlCellMaxSessionProfit.Dock = DockStyle.Fill;
            pnlCellMaxSessionProfit.Margin = new Padding(4, 4, 4, 8);
            pnlCellMaxSessionProfit.RowStyles.Add(new RowStyle(SizeType.Absolute, 18F));
            pnlCellMaxSessionProfit.RowStyles.Add(new RowStyle(SizeType.Absolute, 23F));
            lblRiskMaxSessionProfitTitle.Dock = DockStyle.Fill;
            lblRiskMaxSessionProfitTitle.AutoSize = true;
            lblRiskMaxSessionProfitTitle.Font = titleFont;
            lblRiskMaxSessionProfitTitle.TextAlign = ContentAlignment.BottomLeft;
            lblRiskMaxSessionProfitTitle.Margin = new Padding(0, 0, 0, 2);
            lblRiskMaxSessionProfitTitle.Text = "Max Session Profit:";
            pnlCellMaxSessionProfit.Controls.Add(lblRiskMaxSessionProfitTitle, 0, 0);
            pnlCellMaxSessionProfit.Controls.Add(numMaxSessionProfit, 0, 1);
            pnlCellMaxSessionProfit.ResumeLayout(false);
            pnlCellMaxSessionProfit.PerformLayout();

            pnlCellPortfolio.ColumnCount = 1;
            pnlCellPortfolio.RowCount = 2;
            pnlCellPortfolio.Dock = DockStyle.Fill;
            pnlCellPortfolio.Margin = new Padding(4, 4, 4, 8);
            pnlCellPortfolio.RowStyles.Add(new RowStyle(SizeType.Absolute, 18F));
            pnlCellPortfolio.RowStyles.Add(new RowStyle(SizeType.Absolute, 23F));
            lblRiskPortfolioTitle.Dock = DockStyle.Fill;
            lblRiskPortfolioTitle.AutoSize = true;
            lblRiskPortfolioTitle.Font = titleFont;
            lblRiskPortfolioTitle.TextAlign = ContentAlignment.BottomLeft;
            lblRiskPortfolioTitle.Margin = new Padding(0, 0, 0, 2);
            lblRiskPortfolioTitle.Text = "Portfolio Allocation:";
            pnlCellPortfolio.Controls.Add(lblRiskPortfolioTitle, 0, 0);
            pnlCellPortfolio.Controls.Add(cmbPortfolio, 0, 1);
            pnlCellPortfolio.ResumeLayout(false);
            pnlCellPortfolio.PerformLayout();

            // Page Section 2: Exposure ^& Loss Protection
            lblSecExposure.AutoSize = true;
            lblSecExposure.Font = titleFont;
            lblSecExposure.ForeColor = Color.DimGray;
            lblSecExposure.Margin = new Padding(4, 16, 4, 2);
            lblSecExposure.Text = "EXPOSURE && LOSS PROTECTION";

            lblLineExposure.BackColor = Color.LightGray;
            lblLineExposure.Height = 1;
            lblLineExposure.Dock = DockStyle.Fill;
            lblLineExposure.Margin = new Padding(4, 0, 4, 8);

            pnlCellMaxNotionalExposure.ColumnCount = 1;
            pnlCellMaxNotionalExposure.RowCount = 2;
            pnlCellMaxNotionalExposure.Dock = DockStyle.Fill;
            pnlCellMaxNotionalExposure.Margin = new Padding(4, 4, 4, 8);
            pnlCellMaxNotionalExposure.AutoSize = false;
            pnlCellMaxNotionalExposure.Height = 44;
            pnlCellMaxNotionalExposure.RowStyles.Add(new RowStyle(SizeType.Absolute, 18F));
            pnlCellMaxNotionalExposure.RowStyles.Add(new RowStyle(SizeType.Absolute, 23F));
            lblRiskMaxNotionalExposureTitle.Dock = DockStyle.Fill;
            lblRiskMaxNotionalExposureTitle.AutoSize = true;
            lblRiskMaxNotionalExposureTitle.Font = titleFont;
            lblRiskMaxNotionalExposureTitle.TextAlign = ContentAlignment.BottomLeft;
            lblRiskMaxNotionalExposureTitle.Margin = new Padding(0, 0, 0, 2);
            lblRiskMaxNotionalExposureTitle.Text = "Max Notional Exposure:";
            pnlCellMaxNotionalExposure.Controls.Add(lblRiskMaxNotionalExposureTitle, 0, 0);
            pnlCellMaxNotionalExposure.Controls.Add(numMaxNotionalExposure, 0, 1);
            pnlCellMaxNotionalExposure.ResumeLayout(false);
            pnlCellMaxNotionalExposure.PerformLayout();

            pnlCellMaxSessionLoss.ColumnCount = 1;
            pnlCellMaxSessionLoss.RowCount = 2;
            pnlCellMaxSessionLoss.Dock = DockStyle.Fill;
            pnlCellMaxSessionLoss.Margin = new Padding(4, 4, 4, 8);
            pnlCellMaxSessionLoss.AutoSize = false;
            pnlCellMaxSessionLoss.Height = 44;
            pnlCellMaxSessionLoss.RowStyles.Add(new RowStyle(SizeType.Absolute, 18F));
            pnlCellMaxSessionLoss.RowStyles.Add(new RowStyle(SizeType.Absolute, 23F));
            lblRiskMaxSessionLossTitle.Dock = DockStyle.Fill;
            lblRiskMaxSessionLossTitle.AutoSize = true;
            lblRiskMaxSessionLossTitle.Font = titleFont;
            lblRiskMaxSessionLossTitle.TextAlign = ContentAlignment.BottomLeft;
            lblRiskMaxSessionLossTitle.Margin = new Padding(0, 0, 0, 2);
            lblRiskMaxSessionLossTitle.Text = "Max Session Loss:";
            pnlCellMaxSessionLoss.Controls.Add(lblRiskMaxSessionLossTitle, 0, 0);
            pnlCellMaxSessionLoss.Controls.Add(numMaxSessionLoss, 0, 1);
            pnlCellMaxSessionLoss.ResumeLayout(false);
            pnlCellMaxSessionLoss.PerformLayout();

            pnlCellAutoStopSessionLoss.ColumnCount = 1;
            pnlCellAutoStopSessionLoss.RowCount = 2;
            pnlCellAutoStopSessionLoss.Dock = DockStyle.Fill;
            pnlCellAutoStopSessionLoss.Margin = new Padding(4, 4, 4, 8);
            pnlCellAutoStopSessionLoss.AutoSize = false;
            pnlCellAutoStopSessionLoss.Height = 44;
            pnlCellAutoStopSessionLoss.RowStyles.Add(new RowStyle(SizeType.Absolute, 16F));
            pnlCellAutoStopSessionLoss.RowStyles.Add(new RowStyle(SizeType.Absolute, 25F));
            Label lblAutoStopMsg = new Label();
            chkAutoStopOnSessionLoss.TextAlign = ContentAlignment.MiddleLeft;
            chkAutoStopOnSessionLoss.Text = "Auto Stop Session Loss";
            pnlCellAutoStopSessionLoss.Controls.Add(lblAutoStopMsg, 0, 0);
            pnlCellAutoStopSessionLoss.Controls.Add(chkAutoStopOnSessionLoss, 0, 1);
            pnlCellAutoStopSessionLoss.ResumeLayout(false);
            pnlCellAutoStopSessionLoss.PerformLayout();

            // Page Section 3: Order ^& Responsiveness Limits
            lblSecOrderLimits.AutoSize = true;
            lblSecOrderLimits.Font = titleFont;
            lblSecOrderLimits.ForeColor = Color.DimGray;
            lblSecOrderLimits.Margin = new Padding(4, 16, 4, 2);
            lblSecOrderLimits.Text = "ORDER LIMITS && LATENCY";

            lblLineOrderLimits.BackColor = Color.LightGray;
            lblLineOrderLimits.Height = 1;
            lblLineOrderLimits.Dock = DockStyle.Fill;
            lblLineOrderLimits.Margin = new Padding(4, 0, 4, 8);

            pnlCellMaxOpenOrders.ColumnCount = 1;
            pnlCellMaxOpenOrders.RowCount = 2;
            pnlCellMaxOpenOrders.Dock = DockStyle.Fill;
            pnlCellMaxOpenOrders.Margin = new Padding(4, 4, 4, 8);
            pnlCellMaxOpenOrders.AutoSize = false;
            pnlCellMaxOpenOrders.Height = 44;
            pnlCellMaxOpenOrders.RowStyles.Add(new RowStyle(SizeType.Absolute, 18F));
            pnlCellMaxOpenOrders.RowStyles.Add(new RowStyle(SizeType.Absolute, 23F));
            lblRiskMaxOpenOrdersTitle.Dock = DockStyle.Fill;
            lblRiskMaxOpenOrdersTitle.AutoSize = true;
            lblRiskMaxOpenOrdersTitle.Font = titleFont;
            lblRiskMaxOpenOrdersTitle.TextAlign = ContentAlignment.BottomLeft;
            lblRiskMaxOpenOrdersTitle.Margin = new Padding(0, 0, 0, 2);
            lblRiskMaxOpenOrdersTitle.Text = "Max Open Orders:";
            pnlCellMaxOpenOrders.Controls.Add(lblRiskMaxOpenOrdersTitle, 0, 0);
            pnlCellMaxOpenOrders.Controls.Add(numMaxOpenOrders, 0, 1);
            pnlCellMaxOpenOrders.ResumeLayout(false);
            pnlCellMaxOpenOrders.PerformLayout();

            pnlCellMaxConsecutiveRejections.ColumnCount = 1;
            pnlCellMaxConsecutiveRejections.RowCount = 2;
            pnlCellMaxConsecutiveRejections.Dock = DockStyle.Fill;
            pnlCellMaxConsecutiveRejections.Margin = new Padding(4, 4, 4, 8);
            pnlCellMaxConsecutiveRejections.AutoSize = false;
            pnlCellMaxConsecutiveRejections.Height = 44;
            pnlCellMaxConsecutiveRejections.RowStyles.Add(new RowStyle(SizeType.Absolute, 18F));
            pnlCellMaxConsecutiveRejections.RowStyles.Add(new RowStyle(SizeType.Absolute, 23F));
            lblRiskMaxConsecutiveRejectionsTitle.Dock = DockStyle.Fill;
            lblRiskMaxConsecutiveRejectionsTitle.AutoSize = true;
            lblRiskMaxConsecutiveRejectionsTitle.Font = titleFont;
            lblRiskMaxConsecutiveRejectionsTitle.Margin = new Padding(0, 0, 0, 2);
            lblRiskMaxConsecutiveRejectionsTitle.Text = "Max Consecutive Rejections:";
            pnlCellMaxConsecutiveRejections.Controls.Add(lblRiskMaxConsecutiveRejectionsTitle, 0, 0);
            pnlCellMaxConsecutiveRejections.Controls.Add(numMaxConsecutiveRejections, 0, 1);
            pnlCellMaxConsecutiveRejections.ResumeLayout(false);
            pnlCellMaxConsecutiveRejections.PerformLayout();

            pnlCellMaxMarketDataLatency.ColumnCount = 1;
            pnlCellMaxMarketDataLatency.RowCount = 2;
            pnlCellMaxMarketDataLatency.Dock = DockStyle.Fill;
            pnlCellMaxMarketDataLatency.Margin = new Padding(4, 4, 4, 8);
            pnlCellMaxMarketDataLatency.AutoSize = false;
            pnlCellMaxMarketDataLatency.Height = 44;
            pnlCellMaxMarketDataLatency.RowStyles.Add(new RowStyle(SizeType.Absolute, 18F));
            pnlCellMaxMarketDataLatency.RowStyles.Add(new RowStyle(SizeType.Absolute, 23F));
            lblRiskMaxMarketDataLatencyTitle.Dock = DockStyle.Fill;
            lblRiskMaxMarketDataLatencyTitle.AutoSize = true;
            lblRiskMaxMarketDataLatencyTitle.Font = titleFont;
            lblRiskMaxMarketDataLatencyTitle.Margin = new Padding(0, 0, 0, 2);
            lblRiskMaxMarketDataLatencyTitle.Text = "Max Market Data Latency (ms):";
            pnlCellMaxMarketDataLatency.Controls.Add(lblRiskMaxMarketDataLatencyTitle, 0, 0);
            pnlCellMaxMarketDataLatency.Controls.Add(numMaxMarketDataLatencyMs, 0, 1);
            pnlCellMaxMarketDataLatency.ResumeLayout(false);
            pnlCellMaxMarketDataLatency.PerformLayout();

            tlpRiskManagement.Dock = DockStyle.Fill;
            tlpRiskManagement.ColumnCount = 4;
            tlpRiskManagement.AutoScroll = true;
            tlpRiskManagement.AutoSize = true;
            tlpRiskManagement.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tlpRiskManagement.BackColor = Color.FloralWhite;
            tlpRiskManagement.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            tlpRiskManagement.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            tlpRiskManagement.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            tlpRiskManagement.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            tlpRiskManagement.Controls.Add(lblSecPortfolio, 0, 0);
            tlpRiskManagement.SetColumnSpan(lblSecPortfolio, 4);
            tlpRiskManagement.Controls.Add(lblLinePortfolio, 0, 1);
            tlpRiskManagement.SetColumnSpan(lblLinePortfolio, 4);

            tlpRiskManagement.Controls.Add(pnlCellInstanceName, 0, 2);
            tlpRiskManagement.Controls.Add(pnlCellBaseCurrency, 1, 2);
            tlpRiskManagement.Controls.Add(pnlCellMaxSessionProfit, 2, 2);
            tlpRiskManagement.Controls.Add(pnlCellPortfolio, 3, 2);

            tlpRiskManagement.Controls.Add(lblSecExposure, 0, 3);
            tlpRiskManagement.SetColumnSpan(lblSecExposure, 4);
            tlpRiskManagement.Controls.Add(lblLineExposure, 0, 4);
            tlpRiskManagement.SetColumnSpan(lblLineExposure, 4);

            tlpRiskManagement.Controls.Add(pnlCellMaxNotionalExposure, 0, 5);
            tlpRiskManagement.Controls.Add(pnlCellMaxSessionLoss, 1, 5);
            tlpRiskManagement.Controls.Add(pnlCellAutoStopSessionLoss, 2, 5);

            tlpRiskManagement.Controls.Add(lblSecOrderLimits, 0, 6);
            tlpRiskManagement.SetColumnSpan(lblSecOrderLimits, 4);
            tlpRiskManagement.Controls.Add(lblLineOrderLimits, 0, 7);
            tlpRiskManagement.SetColumnSpan(lblLineOrderLimits, 4);

            tlpRiskManagement.Controls.Add(pnlCellMaxOpenOrders, 0, 8);
            tlpRiskManagement.Controls.Add(pnlCellMaxConsecutiveRejections, 1, 8);
            tlpRiskManagement.Controls.Add(pnlCellMaxMarketDataLatency, 2, 8);

            tlpRiskManagement.Location = new Point(10, 10);
            tlpRiskManagement.Name = "tlpRiskManagement";
            tlpRiskManagement.RowCount = 9;
            tlpRiskManagement.RowStyles.Add(new RowStyle(SizeType.Absolute, 38F));
            tlpRiskManagement.RowStyles.Add(new RowStyle(SizeType.Absolute, 9F));
            tlpRiskManagement.RowStyles.Add(new RowStyle(SizeType.Absolute, 58F));
            tlpRiskManagement.RowStyles.Add(new RowStyle(SizeType.Absolute, 38F));
            tlpRiskManagement.RowStyles.Add(new RowStyle(SizeType.Absolute, 9F));
            tlpRiskManagement.RowStyles.Add(new RowStyle(SizeType.Absolute, 58F));
            tlpRiskManagement.RowStyles.Add(new RowStyle(SizeType.Absolute, 38F));
            tlpRiskManagement.RowStyles.Add(new RowStyle(SizeType.Absolute, 9F));
            tlpRiskManagement.RowStyles.Add(new RowStyle(SizeType.Absolute, 58F));
            tlpRiskManagement.Size = new Size(1050, 423);
            tlpRiskManagement.ResumeLayout(false);
            tlpRiskManagement.PerformLayout();

            #endregion Risk Management Table Setup

            // 
            // telemetryPage
            // 
            telemetryPage.BackColor = Color.FloralWhite;
            telemetryPage.Controls.Add(tlpTelemetryLayout);
            telemetryPage.Location = new Point(4, 24);
            telemetryPage.Name = "telemetryPage";
            telemetryPage.Padding = new Padding(6);
            telemetryPage.Size = new Size(1070, 387);
            telemetryPage.Text = "Telemetry Status Board";

            #region Telemetry Status Table Setup

            // 
            // tlpStatusLayout
            // 

            // Page Section 1: Top Identity
            lblSecTelemetry.AutoSize = true;
            lblSecTelemetry.Font = titleFont;
            lblSecTelemetry.ForeColor = Color.DimGray;
            lblSecTelemetry.Margin = new Padding(4, 16, 4, 2);
            lblSecTelemetry.Text = "STRATEGY REALTIME TELEMETRY MONITORING";

            lblLineTelemetry.BackColor = Color.LightGray;
            lblLineTelemetry.Height = 1;
            lblLineTelemetry.Dock = DockStyle.Fill;
            lblLineTelemetry.Margin = new Padding(4, 0, 4, 8);

            pnlCellTelInstanceName.ColumnCount = 1;
            pnlCellTelInstanceName.RowCount = 2;
            pnlCellTelInstanceName.Dock = DockStyle.Fill;
            pnlCellTelInstanceName.Margin = new Padding(4, 4, 4, 8);
            pnlCellTelInstanceName.AutoSize = true;
            pnlCellTelInstanceName.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            pnlCellTelInstanceName.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            pnlCellTelInstanceName.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            lblTelemetryInstanceNameTitle.Dock = DockStyle.Fill;
            lblTelemetryInstanceNameTitle.AutoSize = true;
            lblTelemetryInstanceNameTitle.Font = titleFont;
            lblTelemetryInstanceNameTitle.TextAlign = ContentAlignment.BottomLeft;
            lblTelemetryInstanceNameTitle.Margin = new Padding(0, 0, 0, 2);
            lblTelemetryInstanceNameTitle.Text = "Instance Name:";
            lblTelemetryInstanceNameValue.Dock = DockStyle.Fill;
            lblTelemetryInstanceNameValue.AutoSize = true;
            lblTelemetryInstanceNameValue.BackColor = Color.White;
            lblTelemetryInstanceNameValue.BorderStyle = BorderStyle.FixedSingle;
            lblTelemetryInstanceNameValue.Margin = new Padding(0);
            lblTelemetryInstanceNameValue.Font = labelFont;
            lblTelemetryInstanceNameValue.TextAlign = ContentAlignment.MiddleLeft;
            lblTelemetryInstanceNameValue.Text = "None loaded";
            pnlCellTelInstanceName.Controls.Add(lblTelemetryInstanceNameTitle, 0, 0);
            pnlCellTelInstanceName.Controls.Add(lblTelemetryInstanceNameValue, 0, 1);
            pnlCellTelInstanceName.ResumeLayout(false);
            pnlCellTelInstanceName.PerformLayout();

            pnlCellTelStatus.ColumnCount = 1;
            pnlCellTelStatus.RowCount = 2;
            pnlCellTelStatus.Dock = DockStyle.Fill;
            pnlCellTelStatus.Margin = new Padding(4, 4, 4, 8);
            pnlCellTelStatus.AutoSize = true;
            pnlCellTelStatus.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            pnlCellTelStatus.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            pnlCellTelStatus.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            lblStatusTitle.Dock = DockStyle.Fill;
            lblStatusTitle.AutoSize = true;
            lblStatusTitle.Font = titleFont;
            lblStatusTitle.TextAlign = ContentAlignment.BottomLeft;
            lblStatusTitle.Margin = new Padding(0, 0, 0, 2);
            lblStatusTitle.Text = "Instance state:";
            lblStatusValue.Dock = DockStyle.Fill;
            lblStatusValue.AutoSize = true;
            lblStatusValue.BackColor = Color.White;
            lblStatusValue.BorderStyle = BorderStyle.FixedSingle;
            lblStatusValue.Margin = new Padding(0);
            lblStatusValue.Font = labelFont;
            lblStatusValue.ForeColor = Color.Gray;
            lblStatusValue.TextAlign = ContentAlignment.MiddleLeft;
            lblStatusValue.Text = "OFFLINE";
            pnlCellTelStatus.Controls.Add(lblStatusTitle, 0, 0);
            pnlCellTelStatus.Controls.Add(lblStatusValue, 0, 1);
            pnlCellTelStatus.ResumeLayout(false);
            pnlCellTelStatus.PerformLayout();

            // Page Section 2: Financial Performance
            lblSecMetrics.AutoSize = true;
            lblSecMetrics.Font = titleFont;
            lblSecMetrics.ForeColor = Color.DimGray;
            lblSecMetrics.Margin = new Padding(4, 16, 4, 2);
            lblSecMetrics.Text = "FINANCIAL PERFORMANCE MATRICES";

            lblLineMetrics.BackColor = Color.LightGray;
            lblLineMetrics.Height = 1;
            lblLineMetrics.Dock = DockStyle.Fill;
            lblLineMetrics.Margin = new Padding(4, 0, 4, 8);

            pnlCellTelObjectivePnl.ColumnCount = 1;
            pnlCellTelObjectivePnl.RowCount = 2;
            pnlCellTelObjectivePnl.Dock = DockStyle.Fill;
            pnlCellTelObjectivePnl.Margin = new Padding(4, 4, 4, 8);
            pnlCellTelObjectivePnl.AutoSize = true;
            pnlCellTelObjectivePnl.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            pnlCellTelObjectivePnl.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            pnlCellTelObjectivePnl.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            lblObjectivePnlTitle.Dock = DockStyle.Fill;
            lblObjectivePnlTitle.AutoSize = true;
            lblObjectivePnlTitle.Font = titleFont;
            lblObjectivePnlTitle.TextAlign = ContentAlignment.BottomLeft;
            lblObjectivePnlTitle.Margin = new Padding(0, 0, 0, 2);
            lblObjectivePnlTitle.Text = "Objective P&&L:";
            lblObjectivePnlValue.Dock = DockStyle.Fill;
            lblObjectivePnlValue.AutoSize = true;
            lblObjectivePnlValue.BackColor = Color.White;
            lblObjectivePnlValue.BorderStyle = BorderStyle.FixedSingle;
            lblObjectivePnlValue.Margin = new Padding(0);
            lblObjectivePnlValue.Font = labelFont;
            lblObjectivePnlValue.TextAlign = ContentAlignment.MiddleRight;
            lblObjectivePnlValue.Text = "0.00";
            pnlCellTelObjectivePnl.Controls.Add(lblObjectivePnlTitle, 0, 0);
            pnlCellTelObjectivePnl.Controls.Add(lblObjectivePnlValue, 0, 1);
            pnlCellTelObjectivePnl.ResumeLayout(false);
            pnlCellTelObjectivePnl.PerformLayout();

            pnlCellTelRealizedPnl.ColumnCount = 1;
            pnlCellTelRealizedPnl.RowCount = 2;
            pnlCellTelRealizedPnl.Dock = DockStyle.Fill;
            pnlCellTelRealizedPnl.Margin = new Padding(4, 4, 4, 8);
            pnlCellTelRealizedPnl.AutoSize = true;
            pnlCellTelRealizedPnl.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            pnlCellTelRealizedPnl.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            pnlCellTelRealizedPnl.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            lblRealizedPnlTitle.Dock = DockStyle.Fill;
            lblRealizedPnlTitle.AutoSize = true;
            lblRealizedPnlTitle.Font = titleFont;
            lblRealizedPnlTitle.TextAlign = ContentAlignment.BottomLeft;
            lblRealizedPnlTitle.Margin = new Padding(0, 0, 0, 2);
            lblRealizedPnlTitle.Text = "Realized P&&L:";
            lblRealizedPnlValue.Dock = DockStyle.Fill;
            lblRealizedPnlValue.AutoSize = true;
            lblRealizedPnlValue.BackColor = Color.White;
            lblRealizedPnlValue.BorderStyle = BorderStyle.FixedSingle;
            lblRealizedPnlValue.Margin = new Padding(0);
            lblRealizedPnlValue.Font = labelFont;
            lblRealizedPnlValue.TextAlign = ContentAlignment.MiddleRight;
            lblRealizedPnlValue.Text = "0.00";
            pnlCellTelRealizedPnl.Controls.Add(lblRealizedPnlTitle, 0, 0);
            pnlCellTelRealizedPnl.Controls.Add(lblRealizedPnlValue, 0, 1);
            pnlCellTelRealizedPnl.ResumeLayout(false);
            pnlCellTelRealizedPnl.PerformLayout();

            pnlCellTelUnrealizedPnl.ColumnCount = 1;
            pnlCellTelUnrealizedPnl.RowCount = 2;
            pnlCellTelUnrealizedPnl.Dock = DockStyle.Fill;
            pnlCellTelUnrealizedPnl.Margin = new Padding(4, 4, 4, 8);
            pnlCellTelUnrealizedPnl.AutoSize = true;
            pnlCellTelUnrealizedPnl.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            pnlCellTelUnrealizedPnl.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            pnlCellTelUnrealizedPnl.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            lblUnrealizedPnlTitle.Dock = DockStyle.Fill;
            lblUnrealizedPnlTitle.AutoSize = true;
            lblUnrealizedPnlTitle.Font = titleFont;
            lblUnrealizedPnlTitle.TextAlign = ContentAlignment.BottomLeft;
            lblUnrealizedPnlTitle.Margin = new Padding(0, 0, 0, 2);
            lblUnrealizedPnlTitle.Text = "Unrealized P&&L:";
            lblUnrealizedPnlValue.Dock = DockStyle.Fill;
            lblUnrealizedPnlValue.AutoSize = true;
            lblUnrealizedPnlValue.BackColor = Color.White;
            lblUnrealizedPnlValue.BorderStyle = BorderStyle.FixedSingle;
            lblUnrealizedPnlValue.Margin = new Padding(0);
            lblUnrealizedPnlValue.Font = labelFont;
            lblUnrealizedPnlValue.TextAlign = ContentAlignment.MiddleRight;
            lblUnrealizedPnlValue.Text = "0.00";
            pnlCellTelUnrealizedPnl.Controls.Add(lblUnrealizedPnlTitle, 0, 0);
            pnlCellTelUnrealizedPnl.Controls.Add(lblUnrealizedPnlValue, 0, 1);
            pnlCellTelUnrealizedPnl.ResumeLayout(false);
            pnlCellTelUnrealizedPnl.PerformLayout();

            pnlCellTelTrades.ColumnCount = 1;
            pnlCellTelTrades.RowCount = 2;
            pnlCellTelTrades.Dock = DockStyle.Fill;
            pnlCellTelTrades.Margin = new Padding(4, 4, 4, 8);
            pnlCellTelTrades.AutoSize = true;
            pnlCellTelTrades.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            pnlCellTelTrades.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            pnlCellTelTrades.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            lblTradesTitle.Dock = DockStyle.Fill;
            lblTradesTitle.AutoSize = true;
            lblTradesTitle.Font = titleFont;
            lblTradesTitle.TextAlign = ContentAlignment.BottomLeft;
            lblTradesTitle.Margin = new Padding(0, 0, 0, 2);
            lblTradesTitle.Text = "Total Trades:";
            lblTradesValue.Dock = DockStyle.Fill;
            lblTradesValue.AutoSize = true;
            lblTradesValue.BackColor = Color.White;
            lblTradesValue.BorderStyle = BorderStyle.FixedSingle;
            lblTradesValue.Margin = new Padding(0);
            lblTradesValue.Font = labelFont;
            lblTradesValue.TextAlign = ContentAlignment.MiddleRight;
            lblTradesValue.Text = "0";
            pnlCellTelTrades.Controls.Add(lblTradesTitle, 0, 0);
            pnlCellTelTrades.Controls.Add(lblTradesValue, 0, 1);
            pnlCellTelTrades.ResumeLayout(false);
            pnlCellTelTrades.PerformLayout();

            // Page Section 3: Timestamps
            lblSecTimestamps.AutoSize = true;
            lblSecTimestamps.Font = titleFont;
            lblSecTimestamps.ForeColor = Color.DimGray;
            lblSecTimestamps.Margin = new Padding(4, 16, 4, 2);
            lblSecTimestamps.Text = "HFT MICROSECOND TIMESTAMPS TRACKS";

            lblLineTimestamps.BackColor = Color.LightGray;
            lblLineTimestamps.Height = 1;
            lblLineTimestamps.Dock = DockStyle.Fill;
            lblLineTimestamps.Margin = new Padding(4, 0, 4, 8);

            pnlCellTelOrders.ColumnCount = 1;
            pnlCellTelOrders.RowCount = 2;
            pnlCellTelOrders.Dock = DockStyle.Fill;
            pnlCellTelOrders.Margin = new Padding(4, 4, 4, 8);
            pnlCellTelOrders.AutoSize = true;
            pnlCellTelOrders.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            pnlCellTelOrders.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            pnlCellTelOrders.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            lblOrdersTitle.Dock = DockStyle.Fill;
            lblOrdersTitle.AutoSize = true;
            lblOrdersTitle.Font = titleFont;
            lblOrdersTitle.TextAlign = ContentAlignment.BottomLeft;
            lblOrdersTitle.Margin = new Padding(0, 0, 0, 2);
            lblOrdersTitle.Text = "Active Orders:";
            lblOrdersValue.Dock = DockStyle.Fill;
            lblOrdersValue.AutoSize = true;
            lblOrdersValue.BackColor = Color.White;
            lblOrdersValue.BorderStyle = BorderStyle.FixedSingle;
            lblOrdersValue.Margin = new Padding(0);
            lblOrdersValue.Font = labelFont;
            lblOrdersValue.TextAlign = ContentAlignment.MiddleRight;
            lblOrdersValue.Text = "0";
            pnlCellTelOrders.Controls.Add(lblOrdersTitle, 0, 0);
            pnlCellTelOrders.Controls.Add(lblOrdersValue, 0, 1);
            pnlCellTelOrders.ResumeLayout(false);
            pnlCellTelOrders.PerformLayout();

            pnlCellTelLastOrder.ColumnCount = 1;
            pnlCellTelLastOrder.RowCount = 2;
            pnlCellTelLastOrder.Dock = DockStyle.Fill;
            pnlCellTelLastOrder.Margin = new Padding(4, 4, 4, 8);
            pnlCellTelLastOrder.AutoSize = true;
            pnlCellTelLastOrder.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            pnlCellTelLastOrder.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            pnlCellTelLastOrder.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            lblLastOrderAtTitle.Dock = DockStyle.Fill;
            lblLastOrderAtTitle.AutoSize = true;
            lblLastOrderAtTitle.Font = titleFont;
            lblLastOrderAtTitle.TextAlign = ContentAlignment.BottomLeft;
            lblLastOrderAtTitle.Margin = new Padding(0, 0, 0, 2);
            lblLastOrderAtTitle.Text = "Last Order At:";
            lblLastOrderValue.Dock = DockStyle.Fill;
            lblLastOrderValue.AutoSize = true;
            lblLastOrderValue.BackColor = Color.White;
            lblLastOrderValue.BorderStyle = BorderStyle.FixedSingle;
            lblLastOrderValue.Margin = new Padding(0);
            lblLastOrderValue.Font = labelFont;
            lblLastOrderValue.TextAlign = ContentAlignment.MiddleLeft;
            lblLastOrderValue.Text = "Never";
            pnlCellTelLastOrder.Controls.Add(lblLastOrderAtTitle, 0, 0);
            pnlCellTelLastOrder.Controls.Add(lblLastOrderValue, 0, 1);
            pnlCellTelLastOrder.ResumeLayout(false);
            pnlCellTelLastOrder.PerformLayout();

            pnlCellTelLastTrade.ColumnCount = 1;
            pnlCellTelLastTrade.RowCount = 2;
            pnlCellTelLastTrade.Dock = DockStyle.Fill;
            pnlCellTelLastTrade.Margin = new Padding(4, 4, 4, 8);
            pnlCellTelLastTrade.AutoSize = true;
            pnlCellTelLastTrade.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            pnlCellTelLastTrade.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            pnlCellTelLastTrade.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            lblLastTradeAtTitle.Dock = DockStyle.Fill;
            lblLastTradeAtTitle.AutoSize = true;
            lblLastTradeAtTitle.Font = titleFont;
            lblLastTradeAtTitle.TextAlign = ContentAlignment.BottomLeft;
            lblLastTradeAtTitle.Margin = new Padding(0, 0, 0, 2);
            lblLastTradeAtTitle.Text = "Last Trade At:";
            lblLastTradeValue.Dock = DockStyle.Fill;
            lblLastTradeValue.AutoSize = true;
            lblLastTradeValue.BackColor = Color.White;
            lblLastTradeValue.BorderStyle = BorderStyle.FixedSingle;
            lblLastTradeValue.Margin = new Padding(0);
            lblLastTradeValue.Font = labelFont;
            lblLastTradeValue.TextAlign = ContentAlignment.MiddleLeft;
            lblLastTradeValue.Text = "Never";
            pnlCellTelLastTrade.Controls.Add(lblLastTradeAtTitle, 0, 0);
            pnlCellTelLastTrade.Controls.Add(lblLastTradeValue, 0, 1);
            pnlCellTelLastTrade.ResumeLayout(false);
            pnlCellTelLastTrade.PerformLayout();

            // Page Section 4: Telemetry Log / Error Feed
            pnlCellStatusMessage.ColumnCount = 1;
            pnlCellStatusMessage.RowCount = 1;
            pnlCellStatusMessage.Dock = DockStyle.Fill;
            pnlCellStatusMessage.Margin = new Padding(4, 4, 4, 8);
            pnlCellStatusMessage.AutoSize = true;
            pnlCellStatusMessage.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            pnlCellStatusMessage.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            pnlCellStatusMessage.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            lblStatusMessageValue.Dock = DockStyle.Fill;
            lblStatusMessageValue.Multiline = true;
            lblStatusMessageValue.ReadOnly = true;
            lblStatusMessageValue.ScrollBars = ScrollBars.Vertical;
            lblStatusMessageValue.BackColor = Color.PeachPuff;
            lblStatusMessageValue.BorderStyle = BorderStyle.FixedSingle;
            lblStatusMessageValue.Margin = new Padding(0);
            lblStatusMessageValue.Font = labelFont;
            pnlCellStatusMessage.Controls.Add(lblStatusMessageValue, 0, 0);
            pnlCellStatusMessage.ResumeLayout(false);
            pnlCellStatusMessage.PerformLayout();

            tlpTelemetryLayout.Dock = DockStyle.Fill;
            tlpTelemetryLayout.ColumnCount = 4;
            tlpTelemetryLayout.AutoScroll = true;
            tlpTelemetryLayout.AutoSize = true;
            tlpTelemetryLayout.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tlpTelemetryLayout.BackColor = Color.FloralWhite;
            tlpTelemetryLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            tlpTelemetryLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            tlpTelemetryLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            tlpTelemetryLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            tlpTelemetryLayout.Controls.Add(lblSecTelemetry, 0, 0);
            tlpTelemetryLayout.SetColumnSpan(lblSecTelemetry, 4);
            tlpTelemetryLayout.Controls.Add(lblLineTelemetry, 0, 1);
            tlpTelemetryLayout.SetColumnSpan(lblLineTelemetry, 4);

            tlpTelemetryLayout.Controls.Add(pnlCellTelInstanceName, 0, 2);
            tlpTelemetryLayout.Controls.Add(pnlCellTelStatus, 1, 2);

            tlpTelemetryLayout.Controls.Add(lblSecMetrics, 0, 3);
            tlpTelemetryLayout.SetColumnSpan(lblSecMetrics, 4);
            tlpTelemetryLayout.Controls.Add(lblLineMetrics, 0, 4);
            tlpTelemetryLayout.SetColumnSpan(lblLineMetrics, 4);

            tlpTelemetryLayout.Controls.Add(pnlCellTelObjectivePnl, 0, 5);
            tlpTelemetryLayout.Controls.Add(pnlCellTelRealizedPnl, 1, 5);
            tlpTelemetryLayout.Controls.Add(pnlCellTelUnrealizedPnl, 2, 5);

            tlpTelemetryLayout.Controls.Add(lblSecTimestamps, 0, 6);
            tlpTelemetryLayout.SetColumnSpan(lblSecTimestamps, 4);
            tlpTelemetryLayout.Controls.Add(lblLineTimestamps, 0, 7);
            tlpTelemetryLayout.SetColumnSpan(lblLineTimestamps, 4);

            tlpTelemetryLayout.Controls.Add(pnlCellTelOrders, 0, 8);
            tlpTelemetryLayout.Controls.Add(pnlCellTelLastOrder, 1, 8);
            tlpTelemetryLayout.Controls.Add(pnlCellTelTrades, 2, 8);
            tlpTelemetryLayout.Controls.Add(pnlCellTelLastTrade, 3, 8);

            tlpTelemetryLayout.Controls.Add(pnlCellStatusMessage, 0, 9);
            tlpTelemetryLayout.SetColumnSpan(pnlCellStatusMessage, 4);

            tlpTelemetryLayout.Location = new Point(10, 10);
            tlpTelemetryLayout.Name = "tlpStatusLayout";
            tlpTelemetryLayout.RowCount = 10;
            tlpTelemetryLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            tlpTelemetryLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 9F));
            tlpTelemetryLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 55F));
            tlpTelemetryLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            tlpTelemetryLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 9F));
            tlpTelemetryLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 55F));
            tlpTelemetryLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            tlpTelemetryLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 9F));
            tlpTelemetryLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 55F));
            tlpTelemetryLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 55F));
            tlpTelemetryLayout.Size = new Size(1050, 455);
            tlpTelemetryLayout.ResumeLayout(false);
            tlpTelemetryLayout.PerformLayout();

            #endregion Telemetry Status Table Setup

            // 
            // gbActiveInstancesContainer
            // 
            dgvActiveInstances.AllowUserToAddRows = false;
            dgvActiveInstances.AllowUserToDeleteRows = false;
            dgvActiveInstances.BackgroundColor = Color.White;
            dgvActiveInstances.BorderStyle = BorderStyle.None;
            dgvActiveInstances.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvActiveInstances.Dock = DockStyle.Fill;
            dgvActiveInstances.Location = new Point(3, 19);
            dgvActiveInstances.MultiSelect = false;
            dgvActiveInstances.Name = "dgvActiveInstances";
            dgvActiveInstances.ReadOnly = true;
            dgvActiveInstances.RowHeadersVisible = false;
            dgvActiveInstances.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvActiveInstances.Size = new Size(1072, 152);
            gbActiveInstancesContainer.Controls.Add(dgvActiveInstances);
            gbActiveInstancesContainer.Dock = DockStyle.Fill;
            gbActiveInstancesContainer.Location = new Point(3, 534);
            gbActiveInstancesContainer.Name = "gbActiveInstancesContainer";
            gbActiveInstancesContainer.Size = new Size(1078, 150);
            gbActiveInstancesContainer.Text = "Deployed Active Instances Grid View Monitor";

            // 
            // pnlBottomActions
            // 
            pnlBottomActions.BackColor = Color.FloralWhite;
            pnlBottomActions.Controls.Add(btnClear);
            pnlBottomActions.Controls.Add(btnDefaults);
            pnlBottomActions.Controls.Add(btnCreate);
            pnlBottomActions.Controls.Add(btnLifecycleStart);
            pnlBottomActions.Controls.Add(btnLifecyclePause);
            pnlBottomActions.Controls.Add(btnLifecycleStop);
            pnlBottomActions.Controls.Add(btnUpdate);
            pnlBottomActions.Controls.Add(btnUnload);
            pnlBottomActions.Controls.Add(btnClose);
            pnlBottomActions.Dock = DockStyle.Bottom;
            pnlBottomActions.Height = 50;
            pnlBottomActions.Location = new Point(0, 711);
            pnlBottomActions.Name = "pnlBottomActions";
            pnlBottomActions.Size = new Size(1084, 50);
            pnlBottomActions.BackColor = Color.Moccasin;
            Controls.Add(pnlBottomActions);

            btnClear.BackColor = Color.LightGray;
            btnClear.FlatStyle = FlatStyle.Flat;
            btnClear.Font = buttonFont;
            btnClear.Location = new Point(10, 10);
            btnClear.Name = "btnClear";
            btnClear.Size = new Size(110, 30);
            btnClear.Text = "Clear";
            btnClear.UseVisualStyleBackColor = false;
            btnClear.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;

            btnDefaults.BackColor = Color.FromArgb(108, 117, 125);
            btnDefaults.FlatStyle = FlatStyle.Flat;
            btnDefaults.Font = buttonFont;
            btnDefaults.ForeColor = Color.White;
            btnDefaults.Location = new Point(212, 10);
            btnDefaults.Name = "btnDefaults";
            btnDefaults.Size = new Size(110, 30);
            btnDefaults.Text = "Defaults";
            btnDefaults.UseVisualStyleBackColor = false;
            btnDefaults.Anchor = AnchorStyles.Bottom;

            btnCreate.BackColor = Color.FromArgb(242, 142, 43);
            btnCreate.FlatStyle = FlatStyle.Flat;
            btnCreate.Font = buttonFont;
            btnCreate.ForeColor = Color.White;
            btnCreate.Location = new Point(327, 10);
            btnCreate.Name = "btnCreate";
            btnCreate.Size = new Size(90, 30);
            btnCreate.Text = "Create";
            btnCreate.UseVisualStyleBackColor = false;
            btnCreate.Anchor = AnchorStyles.Bottom;

            btnLifecycleStart.BackColor = Color.DarkGreen;
            btnLifecycleStart.FlatStyle = FlatStyle.Flat;
            btnLifecycleStart.Font = buttonFont;
            btnLifecycleStart.ForeColor = Color.White;
            btnLifecycleStart.Location = new Point(422, 10);
            btnLifecycleStart.Name = "btnLifecycleStart";
            btnLifecycleStart.Size = new Size(90, 30);
            btnLifecycleStart.Text = "Start";
            btnLifecycleStart.UseVisualStyleBackColor = false;
            btnLifecycleStart.Anchor = AnchorStyles.Bottom;

            btnLifecyclePause.BackColor = Color.DarkOrange;
            btnLifecyclePause.FlatStyle = FlatStyle.Flat;
            btnLifecyclePause.Font = buttonFont;
            btnLifecyclePause.ForeColor = Color.White;
            btnLifecyclePause.Location = new Point(517, 10);
            btnLifecyclePause.Name = "btnLifecyclePause";
            btnLifecyclePause.Size = new Size(90, 30);
            btnLifecyclePause.Text = "Pause";
            btnLifecyclePause.UseVisualStyleBackColor = false;
            btnLifecyclePause.Anchor = AnchorStyles.Bottom;

            btnLifecycleStop.BackColor = Color.Red;
            btnLifecycleStop.FlatStyle = FlatStyle.Flat;
            btnLifecycleStop.Font = buttonFont;
            btnLifecycleStop.ForeColor = Color.White;
            btnLifecycleStop.Location = new Point(612, 10);
            btnLifecycleStop.Name = "btnLifecycleStop";
            btnLifecycleStop.Size = new Size(90, 30);
            btnLifecycleStop.Text = "Stop";
            btnLifecycleStop.UseVisualStyleBackColor = false;
            btnLifecycleStop.Anchor = AnchorStyles.Bottom;

            btnUpdate.BackColor = Color.Navy;
            btnUpdate.FlatStyle = FlatStyle.Flat;
            btnUpdate.Font = buttonFont;
            btnUpdate.ForeColor = Color.White;
            btnUpdate.Location = new Point(707, 10);
            btnUpdate.Name = "btnUpdate";
            btnUpdate.Size = new Size(90, 30);
            btnUpdate.Text = "Update";
            btnUpdate.UseVisualStyleBackColor = false;
            btnUpdate.Anchor = AnchorStyles.Bottom;

            btnUnload.BackColor = Color.DimGray;
            btnUnload.FlatStyle = FlatStyle.Flat;
            btnUnload.Font = buttonFont;
            btnUnload.ForeColor = Color.White;
            btnUnload.Location = new Point(802, 10);
            btnUnload.Name = "btnUnload";
            btnUnload.Size = new Size(90, 30);
            btnUnload.Text = "Unload";
            btnUnload.UseVisualStyleBackColor = false;
            btnUnload.Anchor = AnchorStyles.Bottom;

            btnClose.BackColor = Color.LightGray;
            btnClose.FlatStyle = FlatStyle.Flat;
            btnClose.Font = buttonFont;
            btnClose.Location = new Point(974, 10);
            btnClose.Name = "btnClose";
            btnClose.Size = new Size(100, 30);
            btnClose.Text = "Close";
            btnClose.UseVisualStyleBackColor = false;
            btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

            ((ISupportInitialize)numMaxSessionLoss).EndInit();
            ((ISupportInitialize)numMaxNotionalExposure).EndInit();
            ((ISupportInitialize)numMaxSessionProfit).EndInit();
            ((ISupportInitialize)numMaxOpenOrders).EndInit();
            ((ISupportInitialize)numMaxConsecutiveRejections).EndInit();
            ((ISupportInitialize)numMaxMarketDataLatencyMs).EndInit();
            ((ISupportInitialize)dgvActiveInstances).EndInit();
            pnlBottomActions.ResumeLayout(false);
            gbActiveInstancesContainer.ResumeLayout(false);
            tabLegsContainer.ResumeLayout(false);
            riskPage.ResumeLayout(false);
            telemetryPage.ResumeLayout(false);
            tlpTopSelectorFields.ResumeLayout(false);
            tlpTopSelectorFields.PerformLayout();
            gbDefinitionSelector.ResumeLayout(false);
            gbDefinitionSelector.PerformLayout();
            tlpWorkspaceLayout.ResumeLayout(false);
            ResumeLayout(false);
        }
}
