/*
 * Holds a project's file name, working directory and loaded ProjectFile, and acts as the subject
 * in an observer pattern built on ISubject and IObserver. Observers register with Attach, and
 * Notify calls each one back with the project itself. The property setters only store values: none
 * of them sets IsChanged or calls Notify, so callers must do both.
 */
using System;
using System.Collections;

namespace CyteLix.Objects
{
    public class Project : ISubject
    {
        protected Boolean _isChanged;
        /// <summary>
        /// This list is untyped, so Notify casts each entry to IObserver; attaching the same
        /// observer twice makes Notify call it twice.
        /// </summary>
        private ArrayList _observers;

        private string _projectFileName;
        private string _workingDirectory;

        private ProjectFile _projectFile;

        public Project()
        {
            // 为成员变量赋初始值
            _isChanged = false;
            _observers = new ArrayList();

            _projectFileName = "";
            _workingDirectory = "";

            _projectFile = null;
        }

        public string ProjectFileName
        {
            get { return _projectFileName; }
            set
            {
                _projectFileName = value;
            }
        }

        public string WorkingDirectory
        {
            get { return _workingDirectory; }
            set
            {
                _workingDirectory = value;
            }
        }
        

        public ProjectFile ProjectFile
        {
            get { return _projectFile; }
            set
            {
                _projectFile = value;
            }
        }

        #region ISubject Members

        public Boolean IsChanged
        {
            get { return _isChanged; }
            set
            {
                _isChanged = value;
            }
        }
        // The Registry of Observers
        public void Attach(IObserver o)
        {
            _observers.Add(o);
        }
        public void Detach(IObserver o)
        {
            // ArrayList.Remove drops only the first match and does nothing if the observer is
            // absent.
            _observers.Remove(o);
        }
        public void Notify()
        {
            // Observers are called in the order they were attached.
            for (int i = 0; i < _observers.Count; i++)
            {
                ((IObserver)_observers[i]).Update(this);
            }
        }

        #endregion

    }
    public interface IObserver
    {
        void Update(ISubject theChangedSubject);
    }

    public interface ISubject
    {
        void Attach(IObserver o);
        void Detach(IObserver o);
        void Notify();
    
        Boolean IsChanged { get; set; }
    }
}
