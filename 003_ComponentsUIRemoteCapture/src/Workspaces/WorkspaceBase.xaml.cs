/*
 * Defines the interface that receives events raised inside a workspace, and the base class the
 * workspaces derive from. WorkspaceBase captures the running RemoteCaptureApp and keeps the
 * container given at construction. Its protected handlers are wired from workspace XAML and pass
 * each event unchanged to the container method of the same name. When no container was given,
 * through the parameterless constructor, every handler does nothing, so a workspace can still be
 * shown without an owner.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Components.UI.RemoteCapture.Workspaces
{
    /// <summary>
    /// Every member here has a matching protected forwarder in WorkspaceBase, so adding a member
    /// also needs a forwarder there.
    /// </summary>
    public interface IContainer
    {
        /// <summary>
        /// Events handlers 
        /// </summary>
        void OnInputPreviewLoaded(object sender, RoutedEventArgs e);
        void OnInputPreviewDoubleClick(object sender, MouseButtonEventArgs e);
        void OnScopesPreviewDoubleClick(object sender, MouseButtonEventArgs e);
        void OnScopesInputPreviewClick(object sender, RoutedEventArgs e);
        void OnShowAsAlphaClicked(object sender, EventArgs e);
        void OnScopesPreviewLoaded(object sender, RoutedEventArgs e);
        void OnScopesColorClicked(object sender, RoutedEventArgs e);
        void OnNetProgramInputLoaded(object sender, RoutedEventArgs e);
        void OnFullFramePreviewLoaded(object sender, RoutedEventArgs e);
        void OnSkypeTXExternalLoaded(object sender, RoutedEventArgs e);
        void OnOtherPreviewLoaded(object sender, RoutedEventArgs e);
        void OnProcampPopupOpened(object sender, EventArgs e);
        void OnNetworkSnapShotClicked(object sender, EventArgs e);

    }
    /// <summary>
    /// Base class of the workspaces
    /// </summary>
    public class WorkspaceBase : UserControl
    {
        /// <summary>
        /// Leaves m_Container null and attaches no name scope, so all forwarding handlers become
        /// no-ops.
        /// </summary>
        public WorkspaceBase()
        {
            // Get the application:
            theApp = Application.Current as RemoteCaptureApp;
        }

        /// <summary>
        /// theApp is null when the current Application is not a RemoteCaptureApp, because the as
        /// cast returns null instead of throwing.
        /// </summary>
        public WorkspaceBase(IContainer container)
        {
            // Get the application:
            theApp = Application.Current as RemoteCaptureApp;

            m_Container = container;

            // Attaches a new scope only when none exists, so an existing scope is reused;
            // RegisterName below needs a scope to register into.
            if (NameScope.GetNameScope(this) == null)
            {
                NameScope.SetNameScope(this, new NameScope());
            }

            // Lets elements find the workspace by this name; registering the same name twice in
            // one scope throws.
            this.RegisterName("ThisWorkspace", this);
        }

        /// <summary>
        /// Derived workspaces read it, for example NumInputs to decide whether eight inputs are
        /// shown.
        /// </summary>
        public RemoteCaptureApp theApp { get; private set; }
        /// <summary>
        /// This class never sets it, so it stays false unless a caller assigns it.
        /// </summary>
        public bool IsPrimaryWorkspace { get; set; }
        /// <summary>
        /// Null for workspaces built with the parameterless constructor.
        /// </summary>
        public IContainer WorkspaceContainer { get { return m_Container; } }

        /// <summary>
        /// Container object passed in from constructor.  It relays events up to the embedding
        /// control and away from the individual workspaces
        /// </summary>
        protected IContainer m_Container;

        /// <summary>
        /// Like every handler below, this passes sender and arguments unchanged to the container
        /// and does nothing when the container is null.
        /// </summary>
        protected void OnInputPreviewLoaded(object sender, RoutedEventArgs e)
        {
            if (m_Container != null) { m_Container.OnInputPreviewLoaded(sender, e); }
        }

        protected void OnScopesInputPreviewClick(object sender, RoutedEventArgs e)
        {
            if (m_Container != null) { m_Container.OnScopesInputPreviewClick(sender, e); }
        }

        protected void OnShowAsAlphaClicked(object sender, EventArgs e)
        {
            if (m_Container != null) { m_Container.OnShowAsAlphaClicked(sender, e); }
        }
        protected void OnScopesPreviewLoaded(object sender, RoutedEventArgs e)
        {
            if (m_Container != null) { m_Container.OnScopesPreviewLoaded(sender, e); }
        }

        protected void OnScopesColorClicked(object sender, RoutedEventArgs e)
        {
            if (m_Container != null) { m_Container.OnScopesColorClicked(sender, e);}
        }

        protected void OnSkypeTXExternalLoaded(object sender, RoutedEventArgs e)
        {
            if (m_Container != null) { m_Container.OnSkypeTXExternalLoaded(sender, e); }
        }

        protected void OnProcampPopupOpened(object sender, EventArgs e)
        {
            if (m_Container != null) { m_Container.OnProcampPopupOpened(sender, e); }
        }

        protected void OnNetProgramInputLoaded(object sender, RoutedEventArgs e)
        {
            if (m_Container != null) { m_Container.OnNetProgramInputLoaded(sender, e); }
        }

        protected void OnOtherPreviewLoaded(object sender, RoutedEventArgs e)
        {
            if (m_Container != null) { m_Container.OnOtherPreviewLoaded(sender, e);}
        }

        protected void OnFullFramePreviewLoaded(object sender, RoutedEventArgs e)
        {
            if (m_Container != null) { m_Container.OnFullFramePreviewLoaded(sender, e); }
        }

        /// <summary>
        /// The double-click handlers take MouseButtonEventArgs to match their interface members.
        /// </summary>
        protected void OnInputPreviewDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (m_Container != null) { m_Container.OnInputPreviewDoubleClick(sender, e); }
        }
        protected void OnScopesPreviewDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (m_Container != null) { m_Container.OnScopesPreviewDoubleClick(sender, e); }
        }

        /// <summary>
        /// Plain EventArgs, as in the interface, lets this also handle events whose handler type is
        /// EventHandler.
        /// </summary>
        protected void OnNetworkSnapShotClicked(object sender, EventArgs e)
        {
            if (m_Container != null) { m_Container.OnNetworkSnapShotClicked(sender, e); }
        }

    }
}
