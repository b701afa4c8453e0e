using System;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows;
using Framework.UI;
using Xunit;

namespace Framework.UI.Tests
{
    public class FrameworkUITests
    {
        private class Knob : DependencyObject
        {
            public static readonly DependencyProperty LevelProperty = DependencyProperty.Register("Level", typeof(int), typeof(Knob));
            public int Level { get { return (int)GetValue(LevelProperty); } set { SetValue(LevelProperty, value); } }
        }

        private class Panel
        {
            public Knob Knob { get; } = new Knob();
        }

        [Fact]
        public void QueueKeepsTheNewestItemsUpToItsLimit()
        {
            var queue = new QueueSizeLimited<int>(3);
            for (int i = 1; i <= 5; i++)
                queue.Enqueue(i);
            Assert.Equal(3, queue.Count);
            Assert.Equal(new[] { 3, 4, 5 }, queue.ToArray());
        }

        [Fact]
        public void StackDropsTheBottomWhenFullAndRefusesToPopWhenEmpty()
        {
            var stack = new StackSizeLimited<string>(2);
            stack.Push("a");
            stack.Push("b");
            stack.Push("c");
            Assert.Equal(2, stack.Count);
            Assert.True(stack.IsTop("c"));
            Assert.Equal("c", stack.Pop());
            Assert.Equal("b", stack.Pop());
            Assert.Throws<InvalidOperationException>(() => stack.Pop());
            Assert.False(stack.IsTop("b"));
        }

        [Fact]
        public void FindsTheDependencyPropertyAtTheEndOfAPath()
        {
            var panel = new Panel();
            DependencyObject owner;
            Assert.Same(Knob.LevelProperty, NetUtilities.FindDependencyProperty("Knob.Level", panel, out owner));
            Assert.Same(panel.Knob, owner);
            Assert.Null(NetUtilities.FindDependencyProperty("Knob.Missing", panel, out owner));
            Assert.Null(owner);
        }

        [Fact]
        public void ThreadLocaleFallsBackToInvariantForAnUnknownLocale()
        {
            var thread = new Thread(() => { });
            Assert.True(NetUtilities.SetThreadLocale("fr-FR", thread));
            Assert.Equal("fr-FR", thread.CurrentUICulture.Name);
            Assert.True(NetUtilities.SetThreadLocale("not-a-locale-at-all", thread));
            Assert.Equal("", thread.CurrentCulture.Name);
        }

        [Fact]
        public void FindsACompiledPageInTheAssemblyResources()
        {
            Assert.True(NetUtilities.ResourceExists(typeof(NetUtilities).Assembly, "src\\TemplatedDialog.baml"));
            Assert.False(NetUtilities.ResourceExists(typeof(NetUtilities).Assembly, "src/Missing.baml"));
        }

        [Fact]
        public void AnAddressOfNoAdapterHasNoSubnetMask()
        {
            Assert.Equal(IPAddress.Parse("0.0.0.0"), NetUtilities.GetSubnetMask(IPAddress.Parse("203.0.113.77")));
        }
    }
}
