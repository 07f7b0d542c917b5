/*
 * Preferences dialog that edits two kinds of settings: application options bound through
 * bsSettings, and editor defaults held in an off-screen EditControl. The constructor builds the
 * designer layout, creates that EditControl and lets each Syncfusion option panel read from it,
 * then binds bsSettings to the live application settings. On Validated the panels write their
 * values back into the EditControl, which is saved as the default editor configuration, and the
 * application settings are saved. On close the settings object is upgraded. The option panels are
 * added to components, so Dispose releases them with the form.
 */
using System;
using System.Windows.Forms;
using Mireto.DP.Ide.EditControlAddings;
using Mireto.DP.PSCore;
using Mireto.DP.PSCore.Common.BaseForms;

namespace Mireto.DP.Ide.Forms
{
    public class PreferencesDialogForm : BaseTabbedDialogForm
    {
        /// <summary>
        /// Never placed on the form; it only serves as the model the option panels read in their
        /// Init calls and write to in their Apply calls.
        /// </summary>
        private Syncfusion.Windows.Forms.Edit.EditControl editControl;
        private Syncfusion.Windows.Forms.Edit.Dialogs.Options.AppearanceAreasOptions appearanceAreasOptions;
        private Syncfusion.Windows.Forms.Edit.Dialogs.Options.AppearanceTextOptions appearanceTextOptions;
        private Syncfusion.Windows.Forms.Edit.Dialogs.Options.AppearanceControlOptions appearanceControlOptions;
        private Syncfusion.Windows.Forms.Edit.Dialogs.Options.BehaviourControlOptions behaviourGeneralOptions;
        private Syncfusion.Windows.Forms.Edit.Dialogs.Options.BehaviourTabsOptions behaviourTabsOptions;
        /// <summary>
        /// Created in InitializeComponent. The option panels and bsSettings are added to it, so
        /// disposing it disposes them too.
        /// </summary>
        private System.ComponentModel.IContainer components;

        public PreferencesDialogForm()
        {
            // Must run first: it creates components and the group boxes that the tab init methods
            // add panels to.
            InitializeComponent();
            this.EditControlInit();

            // The panels are initialized from the EditControl inside a BeginInit/EndInit pair, the
            // same pairing Validated uses when writing back.
            this.editControl.BeginInit();
            this.AppearanceTabInit();
            this.BehaviourTabInit();
            this.editControl.EndInit();

            this.LoadData();
        }

        private void LoadData()
        {
            // Replaces the design-time source, which is the Settings type, with the live settings
            // object so the cba check boxes show and edit real values. Validated and FormClosed
            // act only when the source is a Settings instance.
            this.bsSettings.DataSource = ApplicationSettings.Settings;
        }

        /// <summary>
        /// EditControl for design preferences
        /// </summary>
        private void EditControlInit()
        {
            this.editControl = new Syncfusion.Windows.Forms.Edit.EditControl {Text = string.Empty};
            this.editControl.ApplyDefaultConfig();
        }

        private void AppearanceTabInit()
        {
            this.appearanceAreasOptions = new Syncfusion.Windows.Forms.Edit.Dialogs.Options.AppearanceAreasOptions
                                              {Dock = DockStyle.Fill, BackColor = System.Drawing.Color.Transparent};
            this.components.Add(appearanceAreasOptions);

            appearanceAreasOptions.Init(editControl);
            gbAppearanceAreas.Controls.Add(appearanceAreasOptions);

            this.appearanceTextOptions = new Syncfusion.Windows.Forms.Edit.Dialogs.Options.AppearanceTextOptions
                                             {Dock = DockStyle.Fill, BackColor = System.Drawing.Color.Transparent};
            this.components.Add(appearanceTextOptions);

            appearanceTextOptions.Init(editControl);
            gbAppearanceText.Controls.Add(appearanceTextOptions);

            this.appearanceControlOptions = new Syncfusion.Windows.Forms.Edit.Dialogs.Options.AppearanceControlOptions
                                                {Dock = DockStyle.Fill, BackColor = System.Drawing.Color.Transparent};
            this.components.Add(appearanceControlOptions);

            appearanceControlOptions.Init(editControl);
            gbAppearanceControl.Controls.Add(appearanceControlOptions);
        }

        private void BehaviourTabInit()
        {
            this.behaviourGeneralOptions = new Syncfusion.Windows.Forms.Edit.Dialogs.Options.BehaviourControlOptions
                                               {Dock = DockStyle.Top, BackColor = System.Drawing.Color.Transparent};
            this.components.Add(behaviourGeneralOptions);

            behaviourGeneralOptions.Init(editControl);
            // Grows the panel by the custom panel's height, less 4, to make room for
            // pnlCustomBehaviorSettings, which is docked at its bottom below.
            behaviourGeneralOptions.Height += pnlCustomBehaviorSettings.Height - 4;

            // The two custom check boxes bind directly to the EditControl's custom settings object
            // rather than to bsSettings.
            EditControlSettings settings = this.editControl.GetCustomSettings();
            this.cbTrimSpacesOnSave.DataBindings.Add("Checked", settings, "TrimSpacesOnSave");
            this.cbIntellisenseEnabled.DataBindings.Add("Checked", settings, "IntellisenseEnabled");

            // Removes the designer-placed custom panel from the group box before it is moved
            // inside the Syncfusion panel, so the group box ends up holding only
            // behaviourGeneralOptions.
            gbBehaviourGeneral.Controls.Clear();
            behaviourGeneralOptions.Controls.Add(pnlCustomBehaviorSettings);
            pnlCustomBehaviorSettings.Dock = DockStyle.Bottom;

            gbBehaviourGeneral.Controls.Add(behaviourGeneralOptions);

            this.behaviourTabsOptions = new Syncfusion.Windows.Forms.Edit.Dialogs.Options.BehaviourTabsOptions
                                            {Dock = DockStyle.Fill, BackColor = System.Drawing.Color.Transparent};
            this.components.Add(behaviourTabsOptions);

            behaviourTabsOptions.Init(editControl);
            gbBehaviourTabs.Controls.Add(behaviourTabsOptions);
        }
        
        /// <summary>
        /// Copies each panel's current values into the EditControl; it is called only from
        /// Validated.
        /// </summary>
        private void EditControlPreferencesApply()
        {
            appearanceAreasOptions.Apply(editControl);
            appearanceTextOptions.Apply(editControl);
            appearanceControlOptions.Apply(editControl);
            behaviourTabsOptions.Apply(editControl);
            behaviourGeneralOptions.Apply(editControl);
        }

        private void PreferencesDialogForm_Validated(object sender, EventArgs e)
        {
            // Order matters: the panel values are applied to the EditControl before
            // SaveDefaultConfig stores it.
            this.editControl.BeginInit();
            this.EditControlPreferencesApply();
            EditControlExtension.SaveDefaultConfig(editControl);
            this.editControl.EndInit();

            if (this.bsSettings.DataSource is Mireto.DP.PSCore.Properties.Settings)
                (this.bsSettings.DataSource as Mireto.DP.PSCore.Properties.Settings).Save();
        }

        private void PreferencesDialogForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Stops bsSettings from raising list-change events before Upgrade runs on the settings
            // object.
            this.bsSettings.RaiseListChangedEvents = false;

            if (this.bsSettings.DataSource is Mireto.DP.PSCore.Properties.Settings)
                (this.bsSettings.DataSource as Mireto.DP.PSCore.Properties.Settings).Upgrade();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. tcaContent, tpaProperties, errorProvider and pnlContent are inherited.
        /// The cba check boxes bind to bsSettings: cbaCheckForUpdates pushes changes on every
        /// property change, and the others push them on validation.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PreferencesDialogForm));
            this.tpaEditorDefAppearance = new Syncfusion.Windows.Forms.Tools.TabPageAdv();
            this.gbAppearanceAreas = new System.Windows.Forms.GroupBox();
            this.gbAppearanceControl = new System.Windows.Forms.GroupBox();
            this.gbAppearanceText = new System.Windows.Forms.GroupBox();
            this.tpaEditorDefBehaviour = new Syncfusion.Windows.Forms.Tools.TabPageAdv();
            this.gbBehaviourGeneral = new System.Windows.Forms.GroupBox();
            this.pnlCustomBehaviorSettings = new System.Windows.Forms.Panel();
            this.tlpCustomBehaviorSettings = new System.Windows.Forms.TableLayoutPanel();
            this.cbTrimSpacesOnSave = new System.Windows.Forms.CheckBox();
            this.cbIntellisenseEnabled = new System.Windows.Forms.CheckBox();
            this.gbBehaviourTabs = new System.Windows.Forms.GroupBox();
            this.cbaCheckForUpdates = new System.Windows.Forms.CheckBox();
            this.bsSettings = new System.Windows.Forms.BindingSource(this.components);
            this.cbaDisplaySplashScreen = new System.Windows.Forms.CheckBox();
            this.cbaLoadReferenceTab = new System.Windows.Forms.CheckBox();
            this.cbaLoadCommunityTab = new System.Windows.Forms.CheckBox();
            this.cbaLoadQuickLinksTab = new System.Windows.Forms.CheckBox();
            this.gbGeberal = new System.Windows.Forms.GroupBox();
            this.gbStartPage = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.tcaContent)).BeginInit();
            this.tcaContent.SuspendLayout();
            this.tpaProperties.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.pnlContent.SuspendLayout();
            this.tpaEditorDefAppearance.SuspendLayout();
            this.tpaEditorDefBehaviour.SuspendLayout();
            this.gbBehaviourGeneral.SuspendLayout();
            this.pnlCustomBehaviorSettings.SuspendLayout();
            this.tlpCustomBehaviorSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bsSettings)).BeginInit();
            this.gbGeberal.SuspendLayout();
            this.gbStartPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // tcaContent
            // 
            this.tcaContent.Controls.Add(this.tpaEditorDefAppearance);
            this.tcaContent.Controls.Add(this.tpaEditorDefBehaviour);
            resources.ApplyResources(this.tcaContent, "tcaContent");
            this.tcaContent.Controls.SetChildIndex(this.tpaEditorDefBehaviour, 0);
            this.tcaContent.Controls.SetChildIndex(this.tpaEditorDefAppearance, 0);
            this.tcaContent.Controls.SetChildIndex(this.tpaProperties, 0);
            // 
            // tpaProperties
            // 
            this.tpaProperties.Controls.Add(this.gbGeberal);
            this.tpaProperties.Controls.Add(this.gbStartPage);
            resources.ApplyResources(this.tpaProperties, "tpaProperties");
            // 
            // errorProvider
            // 
            this.errorProvider.SetIconAlignment(this.tcaContent, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("tcaContent.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.tcaContent, ((int)(resources.GetObject("tcaContent.IconPadding"))));
            this.errorProvider.SetIconAlignment(this.tpaProperties, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("tpaProperties.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.tpaProperties, ((int)(resources.GetObject("tpaProperties.IconPadding"))));
            // 
            // pnlContent
            // 
            this.errorProvider.SetIconAlignment(this.pnlContent, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("pnlContent.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.pnlContent, ((int)(resources.GetObject("pnlContent.IconPadding"))));
            resources.ApplyResources(this.pnlContent, "pnlContent");
            // 
            // tpaEditorDefAppearance
            // 
            resources.ApplyResources(this.tpaEditorDefAppearance, "tpaEditorDefAppearance");
            this.tpaEditorDefAppearance.Controls.Add(this.gbAppearanceAreas);
            this.tpaEditorDefAppearance.Controls.Add(this.gbAppearanceControl);
            this.tpaEditorDefAppearance.Controls.Add(this.gbAppearanceText);
            this.tpaEditorDefAppearance.Image = null;
            this.tpaEditorDefAppearance.ImageSize = new System.Drawing.Size(16, 16);
            this.tpaEditorDefAppearance.Name = "tpaEditorDefAppearance";
            this.tpaEditorDefAppearance.ThemesEnabled = false;
            // 
            // gbAppearanceAreas
            // 
            resources.ApplyResources(this.gbAppearanceAreas, "gbAppearanceAreas");
            this.gbAppearanceAreas.Name = "gbAppearanceAreas";
            this.gbAppearanceAreas.TabStop = false;
            // 
            // gbAppearanceControl
            // 
            resources.ApplyResources(this.gbAppearanceControl, "gbAppearanceControl");
            this.gbAppearanceControl.Name = "gbAppearanceControl";
            this.gbAppearanceControl.TabStop = false;
            // 
            // gbAppearanceText
            // 
            resources.ApplyResources(this.gbAppearanceText, "gbAppearanceText");
            this.gbAppearanceText.Name = "gbAppearanceText";
            this.gbAppearanceText.TabStop = false;
            // 
            // tpaEditorDefBehaviour
            // 
            this.tpaEditorDefBehaviour.Controls.Add(this.gbBehaviourGeneral);
            this.tpaEditorDefBehaviour.Controls.Add(this.gbBehaviourTabs);
            this.tpaEditorDefBehaviour.Image = null;
            this.tpaEditorDefBehaviour.ImageSize = new System.Drawing.Size(16, 16);
            resources.ApplyResources(this.tpaEditorDefBehaviour, "tpaEditorDefBehaviour");
            this.tpaEditorDefBehaviour.Name = "tpaEditorDefBehaviour";
            this.tpaEditorDefBehaviour.ThemesEnabled = false;
            // 
            // gbBehaviourGeneral
            // 
            this.gbBehaviourGeneral.Controls.Add(this.pnlCustomBehaviorSettings);
            resources.ApplyResources(this.gbBehaviourGeneral, "gbBehaviourGeneral");
            this.gbBehaviourGeneral.Name = "gbBehaviourGeneral";
            this.gbBehaviourGeneral.TabStop = false;
            // 
            // pnlCustomBehaviorSettings
            // 
            this.pnlCustomBehaviorSettings.BackColor = System.Drawing.Color.Transparent;
            this.pnlCustomBehaviorSettings.Controls.Add(this.tlpCustomBehaviorSettings);
            resources.ApplyResources(this.pnlCustomBehaviorSettings, "pnlCustomBehaviorSettings");
            this.pnlCustomBehaviorSettings.Name = "pnlCustomBehaviorSettings";
            // 
            // tlpCustomBehaviorSettings
            // 
            resources.ApplyResources(this.tlpCustomBehaviorSettings, "tlpCustomBehaviorSettings");
            this.tlpCustomBehaviorSettings.Controls.Add(this.cbTrimSpacesOnSave, 0, 0);
            this.tlpCustomBehaviorSettings.Controls.Add(this.cbIntellisenseEnabled, 0, 1);
            this.tlpCustomBehaviorSettings.Name = "tlpCustomBehaviorSettings";
            // 
            // cbTrimSpacesOnSave
            // 
            resources.ApplyResources(this.cbTrimSpacesOnSave, "cbTrimSpacesOnSave");
            this.cbTrimSpacesOnSave.Name = "cbTrimSpacesOnSave";
            // 
            // cbIntellisenseEnabled
            // 
            resources.ApplyResources(this.cbIntellisenseEnabled, "cbIntellisenseEnabled");
            this.cbIntellisenseEnabled.Name = "cbIntellisenseEnabled";
            this.cbIntellisenseEnabled.UseVisualStyleBackColor = false;
            // 
            // gbBehaviourTabs
            // 
            resources.ApplyResources(this.gbBehaviourTabs, "gbBehaviourTabs");
            this.gbBehaviourTabs.Name = "gbBehaviourTabs";
            this.gbBehaviourTabs.TabStop = false;
            // 
            // cbaCheckForUpdates
            // 
            this.cbaCheckForUpdates.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.bsSettings, "CheckForUpdates", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            resources.ApplyResources(this.cbaCheckForUpdates, "cbaCheckForUpdates");
            this.cbaCheckForUpdates.Name = "cbaCheckForUpdates";
            // 
            // bsSettings
            // 
            this.bsSettings.DataSource = typeof(Mireto.DP.PSCore.Properties.Settings);
            // 
            // cbaDisplaySplashScreen
            // 
            this.cbaDisplaySplashScreen.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.bsSettings, "ShowSplashScreen", true));
            resources.ApplyResources(this.cbaDisplaySplashScreen, "cbaDisplaySplashScreen");
            this.cbaDisplaySplashScreen.Name = "cbaDisplaySplashScreen";
            // 
            // cbaLoadReferenceTab
            // 
            this.cbaLoadReferenceTab.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.bsSettings, "LoadReferenceTab", true));
            resources.ApplyResources(this.cbaLoadReferenceTab, "cbaLoadReferenceTab");
            this.cbaLoadReferenceTab.Name = "cbaLoadReferenceTab";
            // 
            // cbaLoadCommunityTab
            // 
            this.cbaLoadCommunityTab.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.bsSettings, "LoadCommunityTab", true));
            resources.ApplyResources(this.cbaLoadCommunityTab, "cbaLoadCommunityTab");
            this.cbaLoadCommunityTab.Name = "cbaLoadCommunityTab";
            // 
            // cbaLoadQuickLinksTab
            // 
            this.cbaLoadQuickLinksTab.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.bsSettings, "LoadQuickLinksTab", true));
            resources.ApplyResources(this.cbaLoadQuickLinksTab, "cbaLoadQuickLinksTab");
            this.cbaLoadQuickLinksTab.Name = "cbaLoadQuickLinksTab";
            // 
            // gbGeberal
            // 
            this.gbGeberal.Controls.Add(this.cbaDisplaySplashScreen);
            this.gbGeberal.Controls.Add(this.cbaCheckForUpdates);
            resources.ApplyResources(this.gbGeberal, "gbGeberal");
            this.gbGeberal.Name = "gbGeberal";
            this.gbGeberal.TabStop = false;
            // 
            // gbStartPage
            // 
            this.gbStartPage.Controls.Add(this.cbaLoadQuickLinksTab);
            this.gbStartPage.Controls.Add(this.cbaLoadReferenceTab);
            this.gbStartPage.Controls.Add(this.cbaLoadCommunityTab);
            resources.ApplyResources(this.gbStartPage, "gbStartPage");
            this.gbStartPage.Name = "gbStartPage";
            this.gbStartPage.TabStop = false;
            // 
            // PreferencesDialogForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ColorScheme = Syncfusion.Windows.Forms.Office2007Theme.Blue;
            this.Name = "PreferencesDialogForm";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.PreferencesDialogForm_FormClosed);
            this.Validated += new System.EventHandler(this.PreferencesDialogForm_Validated);
            ((System.ComponentModel.ISupportInitialize)(this.tcaContent)).EndInit();
            this.tcaContent.ResumeLayout(false);
            this.tcaContent.PerformLayout();
            this.tpaProperties.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.pnlContent.ResumeLayout(false);
            this.tpaEditorDefAppearance.ResumeLayout(false);
            this.tpaEditorDefBehaviour.ResumeLayout(false);
            this.gbBehaviourGeneral.ResumeLayout(false);
            this.pnlCustomBehaviorSettings.ResumeLayout(false);
            this.tlpCustomBehaviorSettings.ResumeLayout(false);
            this.tlpCustomBehaviorSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bsSettings)).EndInit();
            this.gbGeberal.ResumeLayout(false);
            this.gbStartPage.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private Syncfusion.Windows.Forms.Tools.TabPageAdv tpaEditorDefAppearance;
        private Syncfusion.Windows.Forms.Tools.TabPageAdv tpaEditorDefBehaviour;
        private CheckBox cbaLoadCommunityTab;
        private CheckBox cbaLoadReferenceTab;
        private CheckBox cbaDisplaySplashScreen;
        private CheckBox cbaCheckForUpdates;
        private CheckBox cbaLoadQuickLinksTab;
        private BindingSource bsSettings;
        private GroupBox gbAppearanceAreas;
        private GroupBox gbAppearanceText;
        private GroupBox gbAppearanceControl;
        private GroupBox gbBehaviourTabs;
        private GroupBox gbBehaviourGeneral;
        private GroupBox gbGeberal;
        private GroupBox gbStartPage;
        private Panel pnlCustomBehaviorSettings;
        private CheckBox cbTrimSpacesOnSave;
        private TableLayoutPanel tlpCustomBehaviorSettings;
        private CheckBox cbIntellisenseEnabled;
    }
}
