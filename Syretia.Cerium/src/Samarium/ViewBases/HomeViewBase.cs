/*
 * Base for a home screen that layers views in a RelativeLayout: Initialize stretches the inherited
 * StackLayout over it, AddContent puts other views behind it, and a map can be inserted into or
 * pulled out of the StackLayout on message. It also drives an action menu that animates between a
 * captured closed Y and an open Y above it. Header taps alternate between OpenActionableMenu and
 * CloseActionableMenu by swapping HeaderAction after each animation, while messages can open,
 * close or relayout the menu. Subclasses supply the request and workflow handlers and must call
 * Initialize.
 */
using Syretia.Cerium.Controls;
using Syretia.Cerium.Contracts.Messages.Events;
using Syretia.Samarium.Controls;
using Syretia.Samarium.Messaging.Messages;
using Syretia.Samarium.Resourcing;
using Syretia.Samarium.Services;
using Syretia.Samarium.ViewModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Syretia.Samarium.ViewBases
{
    public abstract class HomeViewBase : SyretiaViewBase
    {
        protected SyretiaSearchbar syretiaSearchbar;
        public HomeViewMap homeMap;
        public Syretia.Cerium.Views.Main.AssistanceRequested assistanceRequestedView;
        public Syretia.Cerium.Views.Main.ContactCallCentre contactCallCentreView;
        private readonly RelativeLayout homeContent;
        public SyretiaActionList actionMenu;

        public abstract void HandelSendActionableRequestMessage(SendActionableRequestMessage message);
        public abstract void HandleStartWorkflowMessage(StartWorkFlowMessage message);

        protected abstract ICommand InvokeCancelRequest();

        /// <summary>
        /// Runs from the SyretiaViewBase constructor, before this class's constructor body, so
        /// homeMap, actionMenu and the other fields are still null here; the handlers only touch
        /// them when a message arrives later.
        /// </summary>
        protected override void SubscribeToMessages()
        {
            MessagingService.Subscribe<ActionableMenuClose>(this, CloseActionableMenu);
            MessagingService.Subscribe<SendActionableRequestMessage>(this, HandelSendActionableRequestMessage);
            MessagingService.Subscribe<StartWorkFlowMessage>(this, HandleStartWorkflowMessage);
            MessagingService.Subscribe<ActionableMenuOpen>(this, OpenActionableMenuFromMessage);
            MessagingService.Subscribe<ResizeActionList>(this, ResizeActionListFromMessage);
            MessagingService.Subscribe<ShowMapMessage>(this, ShowOrHideMap);
        }

        /// <summary>
        /// Keeps at most one map in _content: showing when it is already present and hiding when it
        /// is absent both do nothing. Inserting at index 2 needs _content to hold at least two
        /// children already, or Insert throws.
        /// </summary>
        private void ShowOrHideMap(ShowMapMessage message)
        {
            int mapPosition = _content.Children.IndexOf(homeMap);
            if (message.ShowMap)
            {
                if (mapPosition == -1)
                {
                    _content.Children.Insert(2, homeMap);
                }
            }
            else
            {
                if (mapPosition != -1)
                    _content.Children.RemoveAt(mapPosition);
            }
        }

        /// <summary>
        /// Swaps the current bar for a case-details toolbar in the bar's own slot.
        /// </summary>
        virtual protected void ServiceRequested(string caseReference, string caseDetails)
        {
            SetupCaseDetailsToolbar(caseReference, caseDetails);
        }

        /// <summary>
        /// Does not call Initialize; a subclass must call it after construction for homeContent to
        /// become Content and for the menu header to open the menu.
        /// </summary>
        public HomeViewBase(SyretiaStatusBarType toolbarType) : base(toolbarType)
        {
            syretiaSearchbar = new SyretiaSearchbar() { ShowSearchedResults = false };
            homeMap = new HomeViewMap();
            assistanceRequestedView = new Cerium.Views.Main.AssistanceRequested();
            contactCallCentreView = new Cerium.Views.Main.ContactCallCentre();

            homeContent = new RelativeLayout()
            {
                HeightRequest = SyretiaResources.Get<double>("ScreenHeight"),
                WidthRequest = SyretiaResources.Get<double>("ScreenWidth")
            };
            actionMenu = new SyretiaActionList();
            _animationDuration = SyretiaResources.Get<uint>("AnimationDuration");
        }

        protected virtual void Initialize()
        {
            // _content is pinned at the origin and sized to the RelativeLayout's full width and
            // height.
            homeContent.Children.Add(
                _content,
                Constraint.RelativeToParent(p => 0),
                Constraint.RelativeToParent(p => 0),
                Constraint.RelativeToParent(p => p.Width),
                Constraint.RelativeToParent(p => p.Height)
                );
            Content = homeContent;
            actionMenu.HeaderAction = new Command(OpenActionableMenu);
        }

        /// <summary>
        /// Views go onto homeContent rather than _content, sized by their own WidthRequest and
        /// HeightRequest, and LowerChild sends each one to the back, so _content and earlier views
        /// stay in front of it.
        /// </summary>
        protected internal override void AddContent(View view)
        {
            homeContent.Children.Add(
                view,
                Constraint.RelativeToParent(p => 0),
                Constraint.RelativeToParent(p => 0),
                Constraint.RelativeToParent(p => view.WidthRequest),
                Constraint.RelativeToParent(p => view.HeightRequest)
                );
            homeContent.LowerChild(view);
        }

        #region ActionMenu
        /// <summary>
        /// Zero means not yet captured: ClosePosY is read from the menu's Bounds.Y on first use and
        /// OpenPosY is derived from it, e.g. Bounds.Y 600 with ActionListHeight 250 gives OpenPosY
        /// 350. A real position of 0 cannot be told apart from unset and is read again each time.
        /// </summary>
        double OpenPosY = 0;
        double ClosePosY = 0;
        Rectangle _actionListBounds;
        uint _animationDuration;
        internal async void OpenActionableMenu()
        {
            // IsExpanded is set before the animation starts, so header taps during it return here;
            // the arrow rotation and the layout run together, and the header switches to closing
            // only after both finish.
            if (actionMenu.IsExpanded) return;
            if (ClosePosY == 0)
                ClosePosY = actionMenu.Bounds.Y;
            if (OpenPosY == 0)
                OpenPosY = ClosePosY - SyretiaResources.Get<double>("ActionListHeight");

            actionMenu.IsExpanded = true;
            // The open height comes from SyretiaActionListHeight. This is a different key from
            // the ActionListHeight offset above.
            _actionListBounds = new Rectangle(0, OpenPosY, actionMenu.Width, SyretiaResources.Get<double>("SyretiaActionListHeight"));
            Task arrowRotation = RotateActionListArrowTo(180);
            Task actionMenuOpen = actionMenu.LayoutTo(_actionListBounds, 250);

            await actionMenuOpen;
            await arrowRotation;


            actionMenu.HeaderAction = new Command(CloseActionableMenu);
        }
        internal async void CloseActionableMenu()
        {
            // Has no IsExpanded guard. Only Y goes back to ClosePosY; the height stays whatever
            // the menu currently has.
            if (ClosePosY == 0)
                ClosePosY = actionMenu.Bounds.Y;

            actionMenu.IsExpanded = false;
            _actionListBounds = new Rectangle(0, ClosePosY, actionMenu.Width, actionMenu.Height);
            
            Task arrowRotation = RotateActionListArrowTo(0);
            Task actionMenuClose = actionMenu.LayoutTo(_actionListBounds, 250);

            await actionMenuClose;
            await arrowRotation;

            actionMenu.HeaderAction = new Command(OpenActionableMenu);
        }
        internal async void OpenActionableMenuFromMessage(ActionableMenuOpen message)
        {
            OpenActionableMenu();
        }

        /// <summary>
        /// Re-applies the bounds for the current state without rotating the arrow or changing
        /// HeaderAction, so it realigns the menu without toggling it.
        /// </summary>
        public async void ResizeActionListFromMessage(ResizeActionList message)
        {
            if (actionMenu.IsExpanded)
            {
                if (ClosePosY == 0)
                    ClosePosY = actionMenu.Bounds.Y;
                if (OpenPosY == 0)
                    OpenPosY = ClosePosY - SyretiaResources.Get<double>("ActionListHeight");

                actionMenu.IsExpanded = true;
                _actionListBounds = new Rectangle(0, OpenPosY, actionMenu.Width, SyretiaResources.Get<double>("SyretiaActionListHeight"));

                Task actionMenuOpen = actionMenu.LayoutTo(_actionListBounds, 250);
                await Task.WhenAll(new Task[] { actionMenuOpen});

            }
            else
            {
                if (ClosePosY == 0)
                    ClosePosY = actionMenu.Bounds.Y;

                actionMenu.IsExpanded = false;
                _actionListBounds = new Rectangle(0, ClosePosY, actionMenu.Width, actionMenu.Height);

                Task actionMenuClose = actionMenu.LayoutTo(_actionListBounds, 250);

                await Task.WhenAll(new Task[] { actionMenuClose});
            }
        }

        /// <summary>
        /// Message-driven close: it works like the header-tap close but also calls Init on the menu
        /// once the animation has finished and the header is reset.
        /// </summary>
        internal async void CloseActionableMenu(ActionableMenuClose message)
        {
            if (ClosePosY == 0)
                ClosePosY = actionMenu.Bounds.Y;

            actionMenu.IsExpanded = false;
            _actionListBounds = new Rectangle(0, ClosePosY, actionMenu.Width, actionMenu.Height);
            Task arrowRotation = RotateActionListArrowTo(180);
            Task actionMenuClose = actionMenu.LayoutTo(_actionListBounds, 250);

            await actionMenuClose;
            await arrowRotation;
            actionMenu.HeaderAction = new Command(OpenActionableMenu);
            actionMenu.Init();
        }
        
        async Task RotateActionListArrowTo(double degrees)
        {
            await actionMenu.RotateHeaderArrowTo(degrees);
        }

        public void AddActionItem(ViewableActionItem item)
        {
            actionMenu.AddActionable(item);
        }

        /// <summary>
        /// Resets first, so the list is replaced rather than appended to; an empty list leaves the
        /// menu empty, with its header set to open.
        /// </summary>
        public void AddActionItems(List<ViewableActionItem> actionables)
        {
            ReinitializeActionList();
            foreach (ViewableActionItem actionable in actionables)
            {
                AddActionItem(actionable);
            }
        }

        public bool IsLoading
        {
            get { return actionMenu.ActionListIsLoading; }
            set { actionMenu.ActionListIsLoading = value; }
        }

        /// <summary>
        /// Sets HeaderAction back to opening, whatever IsExpanded currently is.
        /// </summary>
        protected void ReinitializeActionList()
        {
            actionMenu.Reset();
            actionMenu.HeaderAction = new Command(OpenActionableMenu);
        }
        #endregion
    }
}
