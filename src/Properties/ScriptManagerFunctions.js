// The page-wide picker that PersianDateTextBox opens. PersianDateScriptManager declares the
// globals used here (currentYear to thisDay, monthName, weekDayName, forbidenDays, forbidenDates,
// dayWidth, dayHeight, minAcceptedYear, maxAcceptedYear, the CSS names, isPickerVisible, dateBox
// and datePickerFrame) just before this script.

// A box marked usedatepicker="false" (read-only or disabled) opens no picker. A second call for
// the box whose picker is showing hides it; a call for another box moves the picker there.
function ShowDatePicker(dateBoxID, datePickerFrameID) {
    var newDateBox = document.getElementById(dateBoxID);
    if (newDateBox.getAttribute('usedatepicker') == 'false') return;
    if (isPickerVisible) {
        datePickerFrame.style.visibility = 'hidden';
        isPickerVisible = false;
        if (dateBox == newDateBox) return;
    }
    dateBox = newDateBox;
    datePickerFrame = document.getElementById(datePickerFrameID);
    if (IsDateValid(dateBox.value))
        ChangeDate(parseInt(dateBox.value.substring(0, 4), 10), parseInt(dateBox.value.substring(5, 7), 10), parseInt(dateBox.value.substring(8, 10), 10));
    else ChangeDate(thisYear, thisMonth, thisDay);
    datePickerFrame.style.width = (dayWidth * 7) + 'px';
    datePickerFrame.style.zIndex = (dateBox.getAttribute('alwaysOnTop') == 'true') ? '10000' : '';
    datePickerFrame.style.visibility = 'visible';
    isPickerVisible = true;
    RenderDatePicker();
}

// Exactly ten characters, slashes at positions 4 and 7 and digits everywhere else, a year from
// minAcceptedYear to maxAcceptedYear, months 7 to 12 of at most 30 days, and day 30 of month 12
// only in a leap year.
function IsDateValid(currentDate) {
    if (currentDate.length != 10) return false;
    for (var index = 0; index < currentDate.length; index++)
        if ((currentDate.substring(index, index + 1) != '/' && (index == 4 || index == 7)) || ((index != 4 && index != 7) && isNaN(parseInt(currentDate.substring(index, index + 1))))) return false;
    var year = parseInt(currentDate.substring(0, 4), 10);
    var month = parseInt(currentDate.substring(5, 7), 10);
    var day = parseInt(currentDate.substring(8, 10), 10);
    if ((year < minAcceptedYear) || (year > maxAcceptedYear)) return false;
    if ((month < 1) || (month > 12)) return false;
    if ((day < 1) || (day > 31)) return false;
    if ((month > 6) && (day > 30)) return false;
    if ((!IsLeap(year)) && (month == 12) && (day == 30)) return false;
    return true;
}

// The header table is left-to-right, so the left-hand arrows step forward (+1) and the
// right-hand arrows step back.
function RenderDatePicker() {
    var headerHTML = '<table style="width:100%;" class="' + headerCSS + '"><tr>';
    headerHTML += '<td style="width:10px;"><span title="سال بعد" style="cursor:pointer;" onclick="ChangeYear(+1);">«</span></td>';
    headerHTML += '<td style="width:10px;"><span title="ماه بعد" style="cursor:pointer;" onclick="ChangeMonth(+1);">‹</span></td>';
    headerHTML += '<td><span title="ماه جاری">' + monthName[currentMonth - 1] + ' - ' + currentYear + '</span></td>';
    headerHTML += '<td style="width:10px;"><span title="ماه قبل" style="cursor:pointer;" onclick="ChangeMonth(-1);">›</span></td>';
    headerHTML += '<td style="width:10px;"><span title="سال قبل" style="cursor:pointer;" onclick="ChangeYear(-1);">»</span></td>';
    headerHTML += '</tr></table>';

    var footerHTML = '<table style="width:100%;" class="' + footerCSS + '"><tr>';
    footerHTML += '<td><span title="انتخاب روز جاری" style="cursor:pointer;" onclick="ChangeSlectedDate(' + thisYear + ', ' + thisMonth + ', ' + thisDay + ');">امروز ' + thisDay + ' ' + monthName[thisMonth - 1] + ' ' + thisYear + '</span></td>';
    footerHTML += '</tr></table>';
    var calendarHTML = '<table cellpadding="0" cellspacing="0">' + RenderCalendar() + '</table>';
    datePickerFrame.innerHTML = '<table style="direction:ltr; text-align: center;" class="' + pickerCSS + '"><tr><td>' + headerHTML + '</td></tr><tr><td>' + calendarHTML + '</td></tr><tr><td>' + footerHTML + '</td></tr></table>';
}

// Each cell is prepended to its row, so week-day column 0 is drawn rightmost and rows read right
// to left. Forbidden cells get no click handler, so they cannot be chosen.
function RenderCalendar() {
    var result = '<tr>';
    var weekResult = '';
    var monthDayIndex = 0;
    var monthStartDay = GetMonthStartDay(currentYear, currentMonth);
    var monthDays = GetMonthDays(currentYear, currentMonth);
    var isForbiden;

    for (var dayIndex = 0; dayIndex < 7; dayIndex++) weekResult = '<td class="' + weekDayCSS + '"><span>' + weekDayName[dayIndex] + '</span></td>' + weekResult;
    result += weekResult + '</tr>';

    for (var weekIndex = 0; weekIndex < 6; weekIndex++) {
        result += '<tr>';
        weekResult = '';
        for (dayIndex = 0; dayIndex < 7; dayIndex++) {
            if (monthDayIndex == 0) { if (monthStartDay == dayIndex) monthDayIndex++; } else monthDayIndex++;

            if (monthDayIndex == 0 || monthDayIndex > monthDays)
                weekResult = '<td class="' + calendarCSS + '" style="width:' + dayWidth + 'px;height:' + dayHeight + 'px;" >&nbsp;</td>' + weekResult;
            else {
                isForbiden = IsForbiden(currentYear, currentMonth, monthDayIndex, dayIndex);
                weekResult = '<td class="' + (isForbiden ? forbidenCSS : (currentYear == selectedYear && currentMonth == selectedMonth && monthDayIndex == selectedDay ? selectedCSS : workDayCSS)) + '" style="width:' + dayWidth + 'px;height:' + dayHeight + 'px;">'
                    + '<span title="' + GetStringDate(currentYear, currentMonth, monthDayIndex) + '" ' + (isForbiden ? '' : 'style="cursor:pointer;" onclick="ChangeSlectedDate(' + currentYear + ', ' + currentMonth + ', ' + monthDayIndex + ');"') + '>' + monthDayIndex + '</span></td>' + weekResult;
            }
        }
        result += weekResult + '</tr>';
        if (monthDayIndex >= monthDays) weekIndex++;
    }
    return result;
}

// Listed week-day columns are checked first, then the [year, month, day] triples, where 0 is a
// wildcard.
function IsForbiden(year, month, day, weekDay) {
    for (var index = 0; index < forbidenDays.length; index++)
        if (forbidenDays[index] == weekDay) return true;
    for (index = 0; index < forbidenDates.length; index++)
        if (forbidenDates[index][0] == year || forbidenDates[index][0] == 0)
            if (forbidenDates[index][1] == month || forbidenDates[index][1] == 0)
                if (forbidenDates[index][2] == day || forbidenDates[index][2] == 0)
                    return true;
    return false;
}

// The week-day column (0 is Saturday) of the month's first day: one shift per common year and
// two per leap year within the 231-year cycle of whole weeks, plus the days of the earlier months.
function GetMonthStartDay(year, month) {
    var yearStartDay = 4;
    var yearIndex = year % 231;
    for (var index = 1; index <= yearIndex; index++)
        yearStartDay += (IsLeap(index - 1) ? 2 : 1);
    for (index = 1; index < month; index++)
        yearStartDay += GetMonthDays(year, index);
    return yearStartDay % 7;
}

// Eight leap years per 33-year cycle, chosen by the year's position within that cycle.
function IsLeap(year) {
    var yearIndex = year % 33;
    return ((yearIndex == 1) || (yearIndex == 5) || (yearIndex == 9) || (yearIndex == 13) || (yearIndex == 17) || (yearIndex == 22) || (yearIndex == 26) || (yearIndex == 30));
}

// Months 1 to 6 have 31 days and months 7 to 11 have 30. Month 12 has 29 days, or 30 in a leap
// year.
function GetMonthDays(year, month) {
    if (month >= 1 && month <= 6) return 31;
    if (month >= 7 && month <= 11) return 30;
    if (!IsLeap(year)) return 29;
    return 30;
}

function ChangeSlectedDate(year, month, day) {
    ChangeDate(year, month, day);
    dateBox.value = GetStringDate(year, month, day);
    HideDatePicker();
}

function ChangeDate(year, month, day) {
    currentYear = selectedYear = year;
    currentMonth = selectedMonth = month;
    currentDay = selectedDay = day;
}

// Pads the month and day to two digits, so 1402, 7, 5 becomes "1402/07/05".
function GetStringDate(year, month, day) {
    var result = year + '/';
    if (month >= 1 && month <= 9) result += '0';
    result += month + '/';
    if (day >= 1 && day <= 9) result += '0';
    return result + day;
}

// Wraps within minAcceptedYear to maxAcceptedYear, the years that IsDateValid accepts.
function ChangeYear(count) {
    currentYear += count;
    if (currentYear < minAcceptedYear) currentYear = maxAcceptedYear;
    if (currentYear > maxAcceptedYear) currentYear = minAcceptedYear;
    RenderDatePicker();
}

// Rolling past month 12 or before month 1 moves the year first, and so also applies its wrap.
function ChangeMonth(count) {
    currentMonth += count;
    if (currentMonth == 13) { ChangeYear(+1); currentMonth = 1; }
    if (currentMonth == 0) { ChangeYear(-1); currentMonth = 12; }
    RenderDatePicker();
}

// Hides the picker once a date is chosen; a box marked autoPostBack="true" then submits its form.
function HideDatePicker() {
    datePickerFrame.style.visibility = 'hidden';
    isPickerVisible = false;
    if (dateBox.getAttribute('autoPostBack') == 'true') dateBox.form.submit();
}
