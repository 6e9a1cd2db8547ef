/*
 * Base for data kept in a directory. Initialize, under a lock on the instance, reads the existing
 * repository file; when there is none, it creates default data and writes it out so a later start
 * finds the file.
 */
using Melretec.ch.Firma.BaseLibrary.Loggers;
using System;

namespace Melretec.ch.Firma.BaseLibrary;

public abstract class PersistentData
{
    private string? _directoryPath;

    protected PersistentData(string directory, ILogger logger)
    {
        _directoryPath = directory;
        Logger = logger;
    }

    public string DirectoryPath
    {
        get
        {
            // Throws instead of returning null when the constructor received a null directory.
            if (_directoryPath == null)
                throw new NullReferenceException($"DirectoryPath is not set in '{GetType()}'.");
            return _directoryPath;

        }
        private set
        {
            _directoryPath = value;
        }
    }
    public virtual ILogger Logger { get; }

    public abstract bool RepositoryFileExists { get; }
    public abstract void CreateDefaultData();
    public abstract void ReadData();
    public abstract void WriteData();

    public virtual void Initialize()
    {
        lock (this)
        {
            InitializeWithRepository();
        }
    }

    private void InitializeWithRepository()
    {
        if (RepositoryFileExists)
            ReadData();
        else
        {
            CreateDefaultData();
            WriteData();
        }
    }
}
