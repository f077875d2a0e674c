/*
 * Reports whether the socket server is absent by trying to open a named system mutex; if the mutex
 * can be opened, an instance is taken to exist.
 */
using System;
using System.Threading;
using Brilerel.Infrastructure;

namespace Brilerel.SocektServer.Services
{
  public static class PredictSocketServer
  {
      public static bool IsSocektServerNotExist()
      {
          string mutexName = @"{EB028547-0B5C-4BFF-A23E-78656D726C04}";
          bool notExisted = true;
          try
          {
              // OpenExisting throws when no mutex has this name, so the body runs only when it
              // exists; any exception leaves the result true.
              using (Mutex.OpenExisting(mutexName))
              {
                 
                  notExisted = false;
                  Logging.Info("PredictSocketServer,notExisted = false");
                 
              }
          }
          catch (Exception ex)
          {
              Logging.Info("PredictSocketServer,Mutex excpetion=" + ex.Message);
          }
          
         
          return notExisted;
      }
  }
}
