/*
 * Shared base for the archive reader and writer. It holds the stream, the in-memory directory and
 * the processor chain that each subclass sets up. Its dispose runs only once: it lets the subclass
 * finish its own work first (the writer saves pending data there), then closes the stream.
 */
#region Using Declarations

using System;
using System.Collections.Generic;
using System.IO;
using Pelvazo.IO.Processors;

#endregion

namespace Pelvazo.IO.WadFile
{
  public abstract class WadFile
    : IDisposable
  {

    #region Fields

    private bool _fHasBeenDisposed;
    internal IProcessor _processor;
    internal List<PelvazoWadDirectoryEntry> _directory = new List<PelvazoWadDirectoryEntry>();
    internal Stream _stream;

    #endregion

    #region Properties

    public Stream BaseStream
    {
      get { return _stream; }
    }

    #endregion

    #region Public Methods

    public void Close()
    {
      Dispose();
    }

    public void Dispose()
    {
      Dispose(true);
    }

    #endregion

    #region Private Methods

    protected virtual void Dispose(bool fDisposeManagedObjs)
    {
      if (! _fHasBeenDisposed)
      {
        try
        {
          if (fDisposeManagedObjs)
          {
            CustomDispose();
            _stream.Close();
            GC.SuppressFinalize(this);
          }
        }
        catch (Exception)
        {
          // When dispose fails, the flag stays false and the exception is rethrown, so a later
          // Dispose call runs the whole sequence again.
          _fHasBeenDisposed = false;
          throw;
        }
        _fHasBeenDisposed = true;
      }
    }

    protected abstract void CustomDispose();

    #endregion

    ///<summary>Standard .NET finalizer pattern.</summary>
    ~WadFile()
    {
      Dispose(false);
    }
  }
}
