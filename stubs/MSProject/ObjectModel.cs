// Stand-in for Microsoft Project's object model, which can't be had here: public classes that
// implement the add-in's interop interfaces and keep, in memory, what the add-in sets and reads.
// Members are public because the add-in reads tasks through dynamic.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.MSProject;
using Exception = Microsoft.Office.Interop.MSProject.Exception;

namespace MSProjectStub
{
    public class ProjectApplication : Application
    {
        public ProjectApplication()
        {
            ActiveProject = new ProjectDocument(this);
        }

        public Project ActiveProject { get; set; }
        public Calendars GlobalBaseCalendars { get; } = new CalendarList { new ProjectCalendar("Standard") };
        /// <summary>
        /// Version is fixed at 16.0 in this stub, whereas Project reports the version that is
        /// installed.
        /// </summary>
        public string Version => "16.0";

        public event _EProjectApp2_ProjectTaskNewEventHandler ProjectTaskNew;

        internal void OnProjectTaskNew(Project pj, int id) => ProjectTaskNew?.Invoke(pj, id);

        /// <summary>
        /// FromName is ignored, so the new calendar starts from the stub's default week instead of
        /// being a copy of the named calendar, as it is in Project. That default week has Monday to
        /// Friday working.
        /// </summary>
        public bool BaseCalendarCreate(string Name, object FromName = null)
        {
            ((CalendarList)ActiveProject.BaseCalendars).Add(new ProjectCalendar(Name));
            return true;
        }

        public bool BaseCalendarDelete(string Name) => ((CalendarList)ActiveProject.BaseCalendars).RemoveAll(calendar => calendar.Name == Name) > 0;
    }

    public class ProjectDocument : Project
    {
        public ProjectDocument(ProjectApplication application)
        {
            Application = application;
            Tasks = new TaskList(this);
            var calendar = new ProjectCalendar("Standard");
            Calendar = calendar;
            BaseCalendars = new CalendarList { calendar };
        }

        public Application Application { get; }
        public Tasks Tasks { get; }
        public Calendars BaseCalendars { get; }
        public Calendar Calendar { get; }
        public object ProjectStart { get; set; } = DateTime.Today.AddHours(9);
        public double Number1 { get; set; }
        public double Number2 { get; set; }
        public string Text1 { get; set; } = "";
        public string Text2 { get; set; } = "";
        public string Text3 { get; set; } = "";
        internal int LastUniqueID { get; set; }
    }

    public class TaskList : Tasks
    {
        private readonly ProjectDocument _project;

        public TaskList(ProjectDocument project, IEnumerable<ProjectTask> tasks = null)
        {
            _project = project;
            Items = tasks?.ToList() ?? new List<ProjectTask>();
        }

        internal List<ProjectTask> Items { get; }
        public int Count => Items.Count;

        public IEnumerator GetEnumerator() => Items.ToArray().GetEnumerator();

        /// <summary>
        /// Before is ignored, so the task always goes to the end of the list and takes the last ID.
        /// Project instead inserts it at the row that Before names.
        /// </summary>
        public Task Add(object Name = null, object Before = null)
        {
            var inicio = Convert.ToDateTime(_project.ProjectStart).Date;
            var task = new ProjectTask(_project, ++_project.LastUniqueID)
            {
                Name = Name as string ?? "",
                Start = inicio.AddHours(9),
                Finish = inicio.AddHours(17)
            };
            Items.Add(task);
            ((ProjectApplication)_project.Application).OnProjectTaskNew(_project, task.UniqueID);
            return task;
        }
    }

    public class ProjectTask : Task
    {
        private readonly ProjectDocument _project;
        private DateTime _start;
        private DateTime _finish;
        private int _percentComplete;
        private short _outlineLevel = 1;

        public ProjectTask(ProjectDocument project, int uniqueID)
        {
            _project = project;
            UniqueID = uniqueID;
            TaskDependencies = new TaskDependencyList();
        }

        private List<ProjectTask> Rows => ((TaskList)_project.Tasks).Items;

        public int UniqueID { get; }
        public int ID => Rows.IndexOf(this) + 1;
        public string Name { get; set; }
        public string Text28 { get; set; } = "";
        public string Text30 { get; set; } = "";
        public object Manual { get; set; } = true;
        public object ConstraintType { get; set; }
        public TaskDependencies TaskDependencies { get; }

        /// <summary>
        /// A summary task's dates roll up from its children.
        /// </summary>
        public object Start
        {
            get => Children.Any() ? Children.Min(task => (DateTime)task.Start) : _start;
            set => _start = Convert.ToDateTime(value);
        }

        public object Finish
        {
            get => Children.Any() ? Children.Max(task => (DateTime)task.Finish) : _finish;
            set => _finish = Convert.ToDateTime(value);
        }

        /// <summary>
        /// A whole percent, rounded half to even.
        /// </summary>
        public object PercentComplete
        {
            get => _percentComplete;
            set => _percentComplete = (int)Math.Round(Convert.ToDouble(value), MidpointRounding.ToEven);
        }

        /// <summary>
        /// Working minutes between Start and Finish on the project calendar, whose working day is
        /// 9:00 to 17:00.
        /// </summary>
        public object Duration
        {
            get
            {
                // Duration has only a getter here, unlike Project, where it can also be set.
                // Shift1's Start and Finish are never read, so every working day counts from 9:00
                // to 17:00 rather than following the calendar's shifts as Project does.
                DateTime inicio = (DateTime)Start, fim = (DateTime)Finish;
                var calendario = (ProjectCalendar)_project.Calendar;
                var minutos = 0.0;
                for (var dia = inicio.Date; dia <= fim.Date; dia = dia.AddDays(1))
                {
                    var trabalhado = new[] { fim, dia.AddHours(17) }.Min() - new[] { inicio, dia.AddHours(9) }.Max();
                    if (calendario.IsWorking(dia) && trabalhado.TotalMinutes > 0)
                    {
                        minutos += trabalhado.TotalMinutes;
                    }
                }
                return (int)minutos;
            }
        }

        /// <summary>
        /// From 1 to one deeper than the task above; any other level is refused, as Project does.
        /// </summary>
        public short OutlineLevel
        {
            get => _outlineLevel;
            set
            {
                var anterior = ID > 1 ? Rows[ID - 2]._outlineLevel : 0;
                if (value < 1 || value > anterior + 1)
                {
                    throw new COMException("The argument value is not valid.");
                }
                _outlineLevel = value;
            }
        }

        public Task OutlineParent => Rows.Take(ID - 1).LastOrDefault(task => task._outlineLevel < _outlineLevel);

        private IEnumerable<ProjectTask> Children => Rows.Skip(ID).TakeWhile(task => task._outlineLevel > _outlineLevel).Where(task => task._outlineLevel == _outlineLevel + 1);

        public Tasks OutlineChildren => new TaskList(_project, Children);

        public string Predecessors => string.Join(";", ((TaskDependencyList)TaskDependencies).Items.Select(link => link.ToString()));

        /// <summary>
        /// Only this row is removed and its subtasks stay in the list, whereas Project deletes a
        /// summary task together with its subtasks.
        /// </summary>
        public void Delete()
        {
            Rows.Remove(this);
            Rows.ForEach(task => ((TaskDependencyList)task.TaskDependencies).Items.RemoveAll(link => link.From == this));
        }
    }

    public class TaskDependencyList : TaskDependencies
    {
        internal List<TaskLink> Items { get; } = new List<TaskLink>();

        public IEnumerator GetEnumerator() => Items.ToArray().GetEnumerator();

        /// <summary>
        /// Links From as a predecessor of this list's task; the lag is in minutes.
        /// </summary>
        public TaskDependency Add(Task From, PjTaskLinkType Type = PjTaskLinkType.pjFinishToStart, object Lag = null)
        {
            var link = new TaskLink(From, Type, Lag == null || Lag is Missing ? 0 : Convert.ToDouble(Lag));
            Items.Add(link);
            return link;
        }
    }

    public class TaskLink : TaskDependency
    {
        private static readonly string[] Codigos = { "FF", "FS", "SF", "SS" };

        public TaskLink(Task from, PjTaskLinkType type, double lag)
        {
            From = from;
            Type = type;
            Lag = lag;
        }

        public Task From { get; }
        public PjTaskLinkType Type { get; }
        public object Lag { get; }

        /// <summary>
        /// As Project writes it: "3", "3SS", "3FS+2d" (the lag in 480-minute days).
        /// </summary>
        public override string ToString()
        {
            var lag = (double)Lag;
            var tipo = Type != PjTaskLinkType.pjFinishToStart || lag != 0 ? Codigos[(int)Type] : "";
            return From.ID + tipo + (lag != 0 ? (lag / 480).ToString("+0.##;-0.##") + "d" : "");
        }
    }

    public class CalendarList : List<ProjectCalendar>, Calendars
    {
        public new IEnumerator GetEnumerator() => ToArray().GetEnumerator();
    }

    public class ProjectCalendar : Calendar
    {
        public ProjectCalendar(string name)
        {
            Name = name;
            WeekDays = new WeekDayList();
            Years = new YearList(this);
        }

        public string Name { get; set; }
        public WeekDays WeekDays { get; }
        public Years Years { get; }
        public Exceptions Exceptions { get; } = new ExceptionList();
        internal Dictionary<DateTime, bool> DayWorking { get; } = new Dictionary<DateTime, bool>();

        /// <summary>
        /// A day's own setting comes first, then the exceptions (days off), then the week day.
        /// </summary>
        public bool IsWorking(DateTime dia)
        {
            if (DayWorking.TryGetValue(dia.Date, out var trabalhado))
            {
                return trabalhado;
            }
            if (((ExceptionList)Exceptions).Items.Any(excecao => excecao.Covers(dia)))
            {
                return false;
            }
            return (bool)((ProjectWeekDay)WeekDays[(int)dia.DayOfWeek + 1]).Working;
        }
    }

    public class WeekDayList : WeekDays
    {
        private readonly ProjectWeekDay[] _days = Enumerable.Range(1, 7).Select(day => new ProjectWeekDay(day != 1 && day != 7)).ToArray();

        public WeekDay this[object Index] => _days[Convert.ToInt32(Index) - 1];

        public IEnumerator GetEnumerator() => _days.GetEnumerator();
    }

    public class ProjectWeekDay : WeekDay
    {
        private bool _working;

        public ProjectWeekDay(bool working)
        {
            _working = working;
        }

        public object Working
        {
            get => _working;
            set => _working = Convert.ToBoolean(value);
        }

        public Shift Shift1 { get; } = new WorkShift();
    }

    public class WorkShift : Shift
    {
        public object Start { get; set; }
        public object Finish { get; set; }
    }

    public class YearList : Years
    {
        private readonly ProjectCalendar _calendar;

        public YearList(ProjectCalendar calendar)
        {
            _calendar = calendar;
        }

        public Year this[object Index] => new CalendarYear(_calendar, Convert.ToInt32(Index));

        public IEnumerator GetEnumerator() => Enumerable.Range(1984, 166).Select(ano => this[ano]).GetEnumerator();
    }

    /// <summary>
    /// A year is its months, and a month its days: each day's Working is a setting of the
    /// calendar for that one date.
    /// </summary>
    public class CalendarYear : Year, Months
    {
        private readonly ProjectCalendar _calendar;
        private readonly int _year;

        public CalendarYear(ProjectCalendar calendar, int year)
        {
            _calendar = calendar;
            _year = year;
        }

        public Months Months => this;
        public Month this[object Index] => new CalendarMonth(_calendar, new DateTime(_year, Convert.ToInt32(Index), 1));

        public IEnumerator GetEnumerator() => Enumerable.Range(1, 12).Select(mes => this[mes]).GetEnumerator();
    }

    public class CalendarMonth : Month, Days
    {
        private readonly ProjectCalendar _calendar;
        private readonly DateTime _first;

        public CalendarMonth(ProjectCalendar calendar, DateTime first)
        {
            _calendar = calendar;
            _first = first;
        }

        public string Name => _first.ToString("MMMM");
        public Days Days => this;
        public Day this[object Index] => new CalendarDay(_calendar, _first.AddDays(Convert.ToInt32(Index) - 1));

        public IEnumerator GetEnumerator() => Enumerable.Range(1, DateTime.DaysInMonth(_first.Year, _first.Month)).Select(dia => this[dia]).GetEnumerator();
    }

    public class CalendarDay : Day
    {
        private readonly ProjectCalendar _calendar;
        private readonly DateTime _date;

        public CalendarDay(ProjectCalendar calendar, DateTime date)
        {
            _calendar = calendar;
            _date = date;
        }

        public string Name => _date.Day.ToString();

        /// <summary>
        /// Working can only be set in this stub, while Project's Day.Working can also be read.
        /// </summary>
        public object Working
        {
            set => _calendar.DayWorking[_date] = Convert.ToBoolean(value);
        }
    }

    public class ExceptionList : Exceptions
    {
        internal List<CalendarException> Items { get; } = new List<CalendarException>();

        public IEnumerator GetEnumerator() => Items.ToArray().GetEnumerator();

        /// <summary>
        /// A non-working period from Start to Finish or, without Finish, of Occurrences days.
        /// </summary>
        public Exception Add(PjExceptionType Type, object Start, object Finish = null, object Occurrences = null, object Name = null, object Period = null, object DaysOfWeek = null, object MonthPosition = null, object MonthItem = null, object Month = null, object MonthDay = null)
        {
            // Type is only stored, and Period, DaysOfWeek and the month arguments are ignored.
            // Each exception is therefore one span of non-working days, while Project repeats an
            // exception according to its Type and recurrence.
            var inicio = Convert.ToDateTime(Start).Date;
            var fim = Finish is DateTime ? Convert.ToDateTime(Finish).Date : inicio.AddDays(Occurrences is int dias ? dias - 1 : 0);
            var excecao = new CalendarException(this, Type, inicio, fim) { Name = Name as string ?? "" };
            Items.Add(excecao);
            return excecao;
        }
    }

    public class CalendarException : Exception
    {
        private readonly ExceptionList _list;

        public CalendarException(ExceptionList list, PjExceptionType type, DateTime start, DateTime finish)
        {
            _list = list;
            Type = type;
            Start = start;
            Finish = finish;
        }

        public string Name { get; set; }
        public PjExceptionType Type { get; }
        public DateTime Start { get; }
        public DateTime Finish { get; }

        public bool Covers(DateTime dia) => dia.Date >= Start && dia.Date <= Finish;

        public void Delete() => _list.Items.Remove(this);
    }
}
