/*
 * Exercises storyboard navigation: push, pop, named and unknown segues, back press, navigation-bar
 * visibility, modals, and list-view binding. FrameLoop.Step, Run and RunUntil advance frames so
 * that transitions finish and their entered and left callbacks fire. Screens that are covered or
 * popped are destroyed, and the tests check this with == null, because Unity's overloaded equality
 * reports a destroyed object as null.
 */
using System.Collections.Generic;
using Cyvavio.AppResources;
using Cyvavio.Core.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Cyvavio.Tests
{
    public class UIFrameworkTests : PlayerTest
    {
        // The design storyboard, made from its prefab the way the app makes its root storyboard.
        static SubStoryboard1_Design OpenDesignStoryboard()
        {
            string path;
            // The prefab path is asserted to be found, so a missing entry fails here rather than
            // as a null from Resources.Load.
            Assert.True(new PrefabCache().TryGetPath("Sub-StoryboardNavCntr 1_Design", out path));
            var go = Object.Instantiate(Resources.Load<GameObject>(path));
            // One frame is stepped before the component is returned, so the storyboard's
            // first-frame setup has run and VisibleViewController has a root.
            FrameLoop.Step();
            return go.GetComponent<SubStoryboard1_Design>();
        }

        static void Record(ViewController vc, List<string> log)
        {
            // Entries are tagged "in:" or "out:" plus the identifier, so one list records the
            // order of events across both controllers.
            vc.OnViewEntered += v => log.Add("in:" + v.StoryboardIdentifier);
            vc.OnViewLeft += v => log.Add("out:" + v.StoryboardIdentifier);
        }

        [Fact]
        public void StoryboardScreenIsPushedThenPoppedWithItsTransitionsInOrder()
        {
            var storyboard = OpenDesignStoryboard();
            var root = storyboard.VisibleViewController();
            Assert.Equal("1", root.StoryboardIdentifier);

            var log = new List<string>();
            var view1 = storyboard.InstantiateViewControllerWithIdentifier("2");
            // Identifier "2" must produce the design controller type; the other tests rely on it
            // having performClickWithKey.
            Assert.IsType<StoryboardViewController_Design>(view1);
            Record(root, log);
            Record(view1, log);

            storyboard.PushViewController(view1, SegueAnimationTransition.AnimationType.Fade);
            // The visible controller changes as soon as Push is called, even though the callbacks
            // only arrive once the animation ends.
            Assert.Same(view1, storyboard.VisibleViewController());
            Assert.Empty(log); // the Did* callbacks wait for the animation
            FrameLoop.RunUntil(() => log.Count == 2);
            Assert.Equal(new[] { "out:1", "in:2" }, log);
            FrameLoop.Step();
            // == null, not Assert.Null, is used because the object still exists in C# but is
            // destroyed in Unity.
            Assert.True(root == null); // the covered screen is destroyed once the push ends

            storyboard.PopViewController(SegueAnimationTransition.AnimationType.Slide);
            // Root was destroyed, so the screen shown after the pop is a new instance and needs
            // its own Record.
            var back = storyboard.VisibleViewController(); // its node's screen made anew
            Record(back, log);
            FrameLoop.RunUntil(() => log.Count == 4);
            Assert.Equal(new[] { "out:1", "in:2", "out:2", "in:1" }, log);
            Assert.True(back.gameObject.activeSelf);
            // After one push and one pop, only the root node is left on the stack.
            Assert.Equal(1, storyboard.ViewControllerCount());
        }

        [Fact]
        public void ReverseSegueGoesBackToTheNodeInTheStackAndUnknownSegueDoesNothing()
        {
            var storyboard = OpenDesignStoryboard();
            var root = (StoryboardViewController_Design)storyboard.VisibleViewController();
            root.performClickWithKey("Push");
            // No frames are run between the click and this read, because the visible controller is
            // updated at push time.
            var view1 = (StoryboardViewController_Design)storyboard.VisibleViewController();
            Assert.Equal("2", view1.StoryboardIdentifier);
            view1.performClickWithKey("Push_A");
            // Thirty frames are assumed to be enough for any transition to finish.
            FrameLoop.Run(30);
            Assert.Equal(3, storyboard.ViewControllerCount());

            var view2 = (StoryboardViewController_Design)storyboard.VisibleViewController();
            // An unknown key leaves navigation untouched: the same controller stays visible.
            view2.performClickWithKey("NoSuchSegue");
            Assert.Same(view2, storyboard.VisibleViewController());

            view2.performClickWithKey("Pop");
            FrameLoop.Run(30);
            Assert.Equal("2", storyboard.VisibleViewController().StoryboardIdentifier); // made anew
            Assert.True(view1 == null && view2 == null); // destroyed, not kept under the stack
            // The stack goes from 3 to 2, and the screen for "2" is rebuilt rather than revealed.
            Assert.Equal(2, storyboard.ViewControllerCount());
        }

        [Fact]
        public void BackPressPerformsTheNodesUnwindSegueAndAnExitWithoutParentStays()
        {
            var storyboard = OpenDesignStoryboard();
            var root = (StoryboardViewController_Design)storyboard.VisibleViewController();
            root.performClickWithKey("Pop"); // exit segue, but this storyboard has no parent
            Assert.Same(root, storyboard.VisibleViewController());

            root.performClickWithKey("Push");
            FrameLoop.Run(30);
            var view1 = storyboard.VisibleViewController();
            var segues = new List<string>();
            // The segue listener is added only after the push, so it records only the segue caused
            // by the back press.
            storyboard.OnNavigationSegue += segue => segues.Add(segue.Identifier);
            view1.NavigationControllerBackPressed(storyboard);
            FrameLoop.Run(30);
            Assert.Equal(new[] { "POP_A" }, segues); // the node's unwind segue, not a plain pop
            Assert.Equal("1", storyboard.VisibleViewController().StoryboardIdentifier);
            Assert.Equal(1, storyboard.ViewControllerCount());
        }

        [Fact]
        public void NavigationBarHidesWhileANodeThatHidesItIsShownAndComesBackOnPop()
        {
            var storyboard = OpenDesignStoryboard();
            var bar = storyboard.NavigationBar;
            Assert.NotNull(bar);
            ((StoryboardViewController_Design)storyboard.VisibleViewController()).performClickWithKey("Push");
            FrameLoop.Run(30);
            ((StoryboardViewController_Design)storyboard.VisibleViewController()).performClickWithKey("Push_A");
            FrameLoop.Run(30);
            var view2 = (StoryboardViewController_Design)storyboard.VisibleViewController();
            Assert.Equal("3", view2.StoryboardIdentifier);
            Assert.True(bar.gameObject.activeSelf);

            view2.performClickWithKey("Push"); // to the nested storyboard node, which hides the bar
            FrameLoop.Run(30);
            // The nested storyboard node is itself a Storyboard and is what becomes visible.
            Assert.IsType<Storyboard>(storyboard.VisibleViewController());
            Assert.False(bar.gameObject.activeSelf);

            // A plain pop restores the previous node, and with it the bar's visibility.
            storyboard.PopViewController(SegueAnimationTransition.AnimationType.Fade);
            FrameLoop.Run(30);
            Assert.Equal("3", storyboard.VisibleViewController().StoryboardIdentifier);
            Assert.True(bar.gameObject.activeSelf);
        }

        [Fact]
        public void ModalIsPresentedOverAScreenAndDismissed()
        {
            var storyboard = OpenDesignStoryboard();
            // Identifier "4" is cast to Design_ViewController, because only that type has
            // presentModalVC.
            var view3 = (Design_ViewController)storyboard.InstantiateViewControllerWithIdentifier("4");
            storyboard.PushViewController(view3, SegueAnimationTransition.AnimationType.Fade);
            FrameLoop.Run(30);

            view3.presentModalVC();
            // PresentedViewController is set as soon as presentModalVC returns, and the modal
            // links back through PresentingViewController.
            var modal = view3.PresentedViewController;
            Assert.NotNull(modal);
            Assert.Same(view3, modal.PresentingViewController);
            bool entered = false, left = false;
            modal.OnViewEntered += v => entered = true;
            modal.OnViewLeft += v => left = true;
            FrameLoop.RunUntil(() => entered);
            Assert.Same(view3, storyboard.VisibleViewController()); // a modal is not pushed

            modal.DismissViewController();
            // The link is cleared immediately on dismiss, while the modal object is destroyed only
            // after its left callback and one more frame.
            Assert.Null(view3.PresentedViewController);
            FrameLoop.RunUntil(() => left);
            FrameLoop.Step();
            Assert.True(modal == null);
        }

        [Fact]
        public void ListViewBindsOneCellPerItemOfItsDataSource()
        {
            var go = Object.Instantiate(Resources.Load<GameObject>("UIPrefabs/ExListView"));
            // One frame is stepped so the list has bound its cells before Count is read.
            FrameLoop.Step();
            var list = go.GetComponent<ListView>();
            Assert.Equal(20, list.Count);
            // Get returns the cell at an index; this one is cast to ExListViewCell to read its
            // text and image colour.
            var cell = (ExListViewCell)list.Get(3);
            Assert.Equal("3: item: 3", cell.ExText.text);
            Assert.Equal(Color.blue, cell.GetComponent<Image>().color);

            // Adding an item to the data source updates the list directly, with no frame stepped;
            // the new cell is at index 20.
            go.GetComponent<ExDataSource>().AddItem();
            Assert.Equal(21, list.Count);
            Assert.Equal("20: 4", ((ExListViewCell)list.Get(20)).ExText.text);
        }
    }
}
