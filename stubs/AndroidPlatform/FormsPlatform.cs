// Stand-in for the Xamarin.Forms Android platform. The Android workload, and so the real
// platform, can't be had on these machines, and Xamarin.Forms needs a platform under it before a
// page can be made. This gives it only what this app uses: platform services with a main loop,
// system resources, Application.Properties kept in one file, modal navigation, alerts, and the
// screen and touch as text on a console. It draws nothing and has no renderers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsPlatform : INavigation
    {
        readonly TextWriter screen;
        readonly List<Page> modalStack = new List<Page>();
        readonly Queue<Action> mainLoop = new Queue<Action>();
        readonly Thread mainThread = Thread.CurrentThread;
        readonly List<View> tappable = new List<View>();
        Application app;

        /// <summary>
        /// The part of Forms.Init: platform services, system resources and the properties file
        /// must be in place before the Application is made.
        /// </summary>
        public FormsPlatform(string propertiesPath, TextWriter screen)
        {
            this.screen = screen;
            Device.PlatformServices = new PlatformServices(this);
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(new SystemResources());
            DependencyService.RegisterSingleton<IDeserializer>(new PropertiesFile(propertiesPath));
        }

        public IReadOnlyList<Page> ModalStack => modalStack;

        /// <summary>The page on top: the last modal page, else the main page's current page.</summary>
        public Page TopPage
        {
            get
            {
                Page page = modalStack.Count > 0 ? modalStack[modalStack.Count - 1] : app.MainPage;
                return page is NavigationPage navigation ? navigation.CurrentPage : page;
            }
        }

        public void LoadApplication(Application application)
        {
            app = application;
            app.NavigationProxy.Inner = this;
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, ShowAlert);
            Show(app.MainPage);
            app.SendStart();
            RunMainLoop();
            Draw();
        }

        /// <summary>Reads input until it ends: a number taps, "back" closes the top modal page.</summary>
        public void Run(TextReader input)
        {
            string line;
            while ((line = input.ReadLine()) != null)
                Send(line);
        }

        public void Send(string input)
        {
            input = input.Trim();
            if (input == "back")
            {
                if (modalStack.Count > 0)
                    app.NavigationProxy.PopModalAsync();
            }
            else if (int.TryParse(input, out int number) && number >= 1 && number <= tappable.Count)
                Tap(tappable[number - 1]);
            else
                screen.WriteLine($"Type a number from 1 to {tappable.Count}, or back.");
            RunMainLoop();
            Draw();
        }

        void Tap(View view)
        {
            if (view is Button button)
                ((IButtonController)button).SendClicked();
            foreach (TapGestureRecognizer recognizer in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                recognizer.SendTapped(view);
        }

        void Show(Page page)
        {
            page.IsPlatformEnabled = true;
            if (page is NavigationPage navigation)
                Show(navigation.CurrentPage);
        }

        void ShowAlert(Page sender, AlertArguments alert)
        {
            if (Application.Current != app)
                return;
            screen.WriteLine($"** {alert.Title} {alert.Message} [{alert.Cancel}]");
            // The real Android platform shows a dialog and completes the alert when a button is
            // picked. Here the alert is one console line starting with ** and its result is set to
            // false at once.
            alert.SetResult(false);
        }

        void BeginInvokeOnMainThread(Action action)
        {
            lock (mainLoop)
                mainLoop.Enqueue(action);
        }

        void RunMainLoop()
        {
            while (true)
            {
                Action action;
                lock (mainLoop)
                {
                    if (mainLoop.Count == 0)
                        return;
                    action = mainLoop.Dequeue();
                }
                action();
            }
        }

        void Draw()
        {
            tappable.Clear();
            Page top = TopPage;
            screen.WriteLine($"--- {top.GetType().Name} ---");
            foreach (string line in Draw(top))
                screen.WriteLine(line);
        }

        List<string> Draw(Element element)
        {
            var lines = new List<string>();
            string text = null;
            if (element is Label label)
                text = label.Text;
            else if (element is Button button)
                text = button.Text;
            else if (element is Image image)
                text = image.Source is FileImageSource file ? file.File : image.Source?.ToString();
            if (element is View view && (view is Button || view.GestureRecognizers.OfType<TapGestureRecognizer>().Any()))
            {
                tappable.Add(view);
                text = $"[{tappable.Count}] {text}";
            }
            if (!string.IsNullOrWhiteSpace(text))
                lines.Add(text.TrimEnd());

            IEnumerable<VisualElement> children = ((IElementController)element).LogicalChildren.OfType<VisualElement>();
            if (element is Grid)
            {
                foreach (var row in children.OrderBy(Grid.GetRow).ThenBy(Grid.GetColumn).GroupBy(Grid.GetRow))
                {
                    string line = string.Join("   ", row.SelectMany(Draw));
                    if (line.Length > 0)
                        lines.Add(line);
                }
            }
            else
            {
                foreach (VisualElement child in children)
                    lines.AddRange(Draw(child));
            }

            if (element is Frame frame && frame.BorderColor.A > 0)
                lines = lines.Select(line => $"{line} (border {frame.BorderColor.ToHex()})").ToList();
            return lines;
        }

        // Modal navigation as the platform does it. A pop takes the page off at once, so a second
        // pop started before the first ends takes the page beneath, and ends on the next turn of
        // the main loop, as the pop animation does.
        Task INavigation.PushModalAsync(Page page) => ((INavigation)this).PushModalAsync(page, true);

        Task INavigation.PushModalAsync(Page page, bool animated)
        {
            modalStack.Add(page);
            Show(page);
            return Task.CompletedTask;
        }

        Task<Page> INavigation.PopModalAsync() => ((INavigation)this).PopModalAsync(true);

        Task<Page> INavigation.PopModalAsync(bool animated)
        {
            Page page = modalStack[modalStack.Count - 1];
            modalStack.RemoveAt(modalStack.Count - 1);
            var popped = new TaskCompletionSource<Page>();
            BeginInvokeOnMainThread(() => popped.SetResult(page));
            return popped.Task;
        }

        IReadOnlyList<Page> INavigation.NavigationStack => new List<Page>();
        void INavigation.InsertPageBefore(Page page, Page before) => throw new NotSupportedException();
        Task<Page> INavigation.PopAsync() => throw new NotSupportedException();
        Task<Page> INavigation.PopAsync(bool animated) => throw new NotSupportedException();
        Task INavigation.PopToRootAsync() => throw new NotSupportedException();
        Task INavigation.PopToRootAsync(bool animated) => throw new NotSupportedException();
        Task INavigation.PushAsync(Page page) => throw new NotSupportedException();
        Task INavigation.PushAsync(Page page, bool animated) => throw new NotSupportedException();
        void INavigation.RemovePage(Page page) => throw new NotSupportedException();

        class PlatformServices : IPlatformServices
        {
            readonly FormsPlatform platform;

            public PlatformServices(FormsPlatform platform) => this.platform = platform;

            public bool IsInvokeRequired => Thread.CurrentThread != platform.mainThread;
            public string RuntimePlatform => Device.Android;
            /// <summary>
            /// The real Android platform reports Light or Dark from the device's night mode, while
            /// this stub always reports Unspecified.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;
            /// <summary>
            /// On Android the action is posted to the main looper and runs on its own. Here it
            /// waits until LoadApplication or Send drains the queue, just before the screen is
            /// drawn.
            /// </summary>
            public void BeginInvokeOnMainThread(Action action) => platform.BeginInvokeOnMainThread(action);
            public Ticker CreateTicker() => new DisabledTicker();
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Medium: return 16;
                    case NamedSize.Large: return 22;
                    default: return 14;
                }
            }

            // Nothing is drawn, so every view measures as nothing.
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();
            public Color GetNamedColor(string name) => Color.Default;
            /// <summary>
            /// The real Android services hash strings, fetch streams, give isolated storage, open
            /// URIs and run timers. Each of these throws NotSupportedException in this stub, so a
            /// Device.StartTimer or Device.OpenUri call fails.
            /// </summary>
            public string GetHash(string input) => throw new NotSupportedException();
            public string GetMD5Hash(string input) => throw new NotSupportedException();
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
            public void OpenUriAction(Uri uri) => throw new NotSupportedException();
            public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();
            public void QuitApplication() => throw new NotSupportedException();
        }

        // Animations are reported as disabled, so FadeTo and ScaleTo end at once.
        class DisabledTicker : Ticker
        {
            public override bool SystemEnabled => false;
            protected override void EnableTimer() { }
            protected override void DisableTimer() { }
        }

        class SystemResources : ISystemResourcesProvider
        {
            /// <summary>
            /// The real Android provider fills this with the Device.Styles entries such as
            /// TitleStyle. This one is empty, so those style keys find nothing.
            /// </summary>
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        // Application.Properties, kept in one file between launches.
        class PropertiesFile : IDeserializer
        {
            static readonly DataContractSerializer Serializer = new DataContractSerializer(typeof(Dictionary<string, object>));
            readonly string path;

            public PropertiesFile(string path) => this.path = Path.GetFullPath(path);

            public Task<IDictionary<string, object>> DeserializePropertiesAsync()
            {
                if (!File.Exists(path))
                    return Task.FromResult<IDictionary<string, object>>(null);
                using (FileStream stream = File.OpenRead(path))
                    return Task.FromResult((IDictionary<string, object>)Serializer.ReadObject(stream));
            }

            public Task SerializePropertiesAsync(IDictionary<string, object> properties)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                using (FileStream stream = File.Create(path))
                    Serializer.WriteObject(stream, new Dictionary<string, object>(properties));
                return Task.CompletedTask;
            }
        }
    }
}
