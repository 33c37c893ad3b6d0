/*
 * Immutable event data for one workflow state change: its kind, the state as a serialized string,
 * and when it was created.
 */
using System;

namespace CalveTor.Carbon
{
   public class WorkflowStateChangedEventArgs:EventArgs
   {
      public WorkflowStateChangedEventArgs(WorkflowStateChangeType typeOfChange, string serializedState)
      {
         this.SerializedState = serializedState;
         this.TypeOfChange = typeOfChange;
         // Set from the local clock when the arguments are built, not when a handler reads them.
         this.DateOfChange = DateTimeOffset.Now;
      }

      public String SerializedState { get;}

      public DateTimeOffset DateOfChange { get; }

      public WorkflowStateChangeType TypeOfChange { get; }
   }
}
