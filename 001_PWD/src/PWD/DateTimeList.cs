/*
 * A named list of DateTime values with no added members.
 */
using System;
using System.Collections.Generic;

namespace PWD
{
    public class DateTimeList : List<DateTime>
    {
    }
}
