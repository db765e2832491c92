/*
 * Names three exercise states, numbered 0, 1 and 2 in declaration order.
 */
using ContentWindow;

namespace ContentWindow2
{
      public enum ExerciseStatus
      {
          NotStarted,
          Started,
          Compeleted,
      }
}
