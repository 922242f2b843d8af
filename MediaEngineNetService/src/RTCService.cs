/*
 * Runs a JSON-RPC server as a Windows service, with WMI and CEIP handlers built on top of it. The
 * constructor creates the server, OnStart builds both handlers and then starts the server on a
 * background thread, and OnStop stops the server and disposes the WMI handler. ConsoleStart and
 * ConsoleStop send the same start and stop path through a console session.
 */
using MediaEngine.CEIP;
using MediaEngine.JsonRpc;
using MediaEngine.WMI;
using System;
using System.ServiceProcess;
using System.Threading;
using MediaEngine.Logging;

namespace MediaEngine.Net.Service
{
    public class RTCService : ServiceBase
    {
        private static Logger logger = new Logger(typeof (RTCService), null);

        private JsonRpcServer jsonRpcServer;
        private WmiServer wmiServer;
        private CeipServer ceipServer;
        private System.ComponentModel.IContainer components;

        public RTCService()
        {
            InitializeComponent();
            jsonRpcServer = new JsonRpcServer("{81C4979F-2441-4736-B0D0-CA9EBB40DDB1}");
        }

        public void ConsoleStart()
        {
            // Null stands in for the start arguments, which OnStart does not read.
            OnStart(null);
        }

        public void ConsoleStop()
        {
            OnStop();
        }

        protected override void OnStart(string[] args)
        {
            // The background thread lets OnStart return without waiting for server startup and
            // does not keep the process alive.
            new Thread(
                () => {
                    try
                    {
                        wmiServer = new WmiServer(jsonRpcServer);
                        ceipServer = new CeipServer(jsonRpcServer);
                        jsonRpcServer.Start();
                    }
                    catch (Exception ex)
                    {
                        // A failure here is only logged, because OnStart has already returned by
                        // then.
                        logger.Error(ex);
                    }
                }) { IsBackground = true }.Start();
        }

        protected override void OnStop()
        {
            try
            {
                // The server is stopped before the WMI handler is disposed.
                jsonRpcServer.Stop();
                wmiServer.Dispose();
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.ServiceName = "ObrotroRTOptPackSvc";
        }
    }
}
