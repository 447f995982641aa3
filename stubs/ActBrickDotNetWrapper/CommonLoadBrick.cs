// Stand-in for the licensing engine's shared kernel (ActBrickDotNetWrapper.CommonLoadBrick):
// loaded once per process, shared by every wrapper.
namespace ActBrickDotNetWrapper
{
    using System;
    using System.IO;

    /// <summary>
    /// The engine's kernel, shared by every ActBrickWrapper of the process.
    /// </summary>
    public class CommonLoadBrick : IDisposable
    {
        /// <summary>
        /// Whether Dispose deinitializes the kernel.
        /// </summary>
        private readonly bool deinitializeOnDispose;

        /// <summary>
        /// Whether the kernel is loaded.
        /// </summary>
        private bool loaded;

        /// <summary>
        /// Loads the kernel: the folder of the trusted storage must exist or be creatable.
        /// </summary>
        /// <param name="deinitializeOnDispose">True when Dispose deinitializes the kernel; false
        /// keeps it loaded for the wrappers that outlive the disposing one.</param>
        public CommonLoadBrick(bool deinitializeOnDispose)
        {
            this.deinitializeOnDispose = deinitializeOnDispose;
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(Storage.Path)));
                this.loaded = true;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException || ex is NotSupportedException)
            {
                this.loaded = false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the kernel is loaded.
        /// </summary>
        public bool IsInitialized
        {
            get { return this.loaded; }
        }

        /// <summary>
        /// Releases the kernel; may be called more than once.
        /// </summary>
        public void Dispose()
        {
            if (this.deinitializeOnDispose)
            {
                this.loaded = false;
            }
        }
    }
}
