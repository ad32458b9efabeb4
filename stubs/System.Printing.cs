// Stand-in for System.Printing, the Windows print spooler, which Mono lacks. The installed queues
// are read from printers.txt beside the program: one queue a line, its name, a tab, its port name.
using System.Collections.Generic;
using System.IO;

namespace System.Printing
{
    public class PrintServer
    {
        public PrintServer(string path)
        {
        }

        public PrintQueueCollection GetPrintQueues()
        {
            PrintQueueCollection queues = new PrintQueueCollection();
            foreach (string line in File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "printers.txt")))
            {
                string[] fields = line.Split('\t');
                if (fields.Length == 2)
                    queues.Add(new PrintQueue(fields[0], new PrintPort(fields[1])));
            }
            return queues;
        }
    }

    public class PrintQueueCollection : List<PrintQueue>
    {
    }

    public class PrintQueue
    {
        internal PrintQueue(string name, PrintPort queuePort)
        {
            Name = name;
            QueuePort = queuePort;
        }

        public string Name { get; private set; }

        public PrintPort QueuePort { get; private set; }
    }

    public class PrintPort
    {
        internal PrintPort(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
