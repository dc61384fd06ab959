// The rules of the picker script (src/Properties/ScriptManagerFunctions.js), run with `node --test tests`.
const test = require('node:test');
const assert = require('node:assert');
const fs = require('node:fs');
const path = require('node:path');
const vm = require('node:vm');

// The globals that PersianDateScriptManager declares before the script, with a page of two elements.
function loadScript(box) {
  const frame = { style: {}, innerHTML: '' };
  const page = {
    currentYear: 1405, currentMonth: 9, currentDay: 22, selectedYear: 1405, selectedMonth: 9, selectedDay: 22,
    thisYear: 1405, thisMonth: 9, thisDay: 22, monthName: Array(12).fill('m'), weekDayName: Array(7).fill('w'),
    forbidenDays: [6], forbidenDates: [], dayWidth: 50, dayHeight: 18, minAcceptedYear: 1300, maxAcceptedYear: 1499,
    pickerCSS: '', headerCSS: '', footerCSS: '', calendarCSS: '', weekDayCSS: '', workDayCSS: '', forbidenCSS: '', selectedCSS: '',
    isPickerVisible: false, dateBox: undefined, datePickerFrame: frame,
    document: { getElementById: (id) => (id === 'Box' ? box : frame) },
  };
  vm.createContext(page);
  vm.runInContext(fs.readFileSync(path.join(__dirname, '../src/Properties/ScriptManagerFunctions.js'), 'utf8'), page);
  return page;
}

test('leap years, month lengths and the first week day of a month', () => {
  const page = loadScript();
  assert.strictEqual(page.IsLeap(1403), true);
  assert.strictEqual(page.IsLeap(1402), false);
  assert.deepStrictEqual([1, 6, 7, 11].map((month) => page.GetMonthDays(1402, month)), [31, 31, 30, 30]);
  assert.strictEqual(page.GetMonthDays(1402, 12), 29);
  assert.strictEqual(page.GetMonthDays(1403, 12), 30);
  // 1403/01/01 was a Wednesday, 1403/12/01 a Wednesday, 1405/01/01 a Saturday; column 0 is Saturday.
  assert.strictEqual(page.GetMonthStartDay(1403, 1), 4);
  assert.strictEqual(page.GetMonthStartDay(1403, 12), 4);
  assert.strictEqual(page.GetMonthStartDay(1405, 1), 0);
});

test('IsDateValid accepts only yyyy/mm/dd dates within the accepted years', () => {
  const page = loadScript();
  assert.strictEqual(page.IsDateValid('1403/12/30'), true);
  for (const text of ['1402/12/30', '1403/07/31', '1403/13/01', '1403-01-01', '1403/1/01', '1299/12/29', '1500/01/01'])
    assert.strictEqual(page.IsDateValid(text), false, text);
});

test('ChangeMonth and ChangeYear wrap between the accepted years', () => {
  const page = loadScript();
  page.ChangeDate(1499, 12, 1);
  page.ChangeMonth(+1);
  assert.deepStrictEqual([page.currentYear, page.currentMonth], [1300, 1]);
  page.ChangeMonth(-1);
  assert.deepStrictEqual([page.currentYear, page.currentMonth], [1499, 12]);
  page.ChangeYear(+1);
  assert.strictEqual(page.currentYear, 1300);
});

test('the picker opens at the box date, a chosen day lands in the box and the picker closes', () => {
  let submitted = false;
  const attributes = { usedatepicker: 'true', autoPostBack: 'true' };
  const box = { value: '1403/12/05', getAttribute: (name) => attributes[name], form: { submit: () => { submitted = true; } } };
  const page = loadScript(box);

  page.ShowDatePicker('Box', 'Box$Frame');
  assert.strictEqual(page.datePickerFrame.style.visibility, 'visible');
  assert.deepStrictEqual([page.currentYear, page.currentMonth, page.currentDay], [1403, 12, 5]);
  // 1403/12/03 was a Friday, the forbidden column: it has no click handler.
  assert.match(page.datePickerFrame.innerHTML, /<span title="1403\/12\/03" >3<\/span>/);

  page.ChangeSlectedDate(1403, 12, 30);
  assert.strictEqual(box.value, '1403/12/30');
  assert.strictEqual(page.datePickerFrame.style.visibility, 'hidden');
  assert.strictEqual(submitted, true);

  attributes.usedatepicker = 'false';
  page.ShowDatePicker('Box', 'Box$Frame');
  assert.strictEqual(page.isPickerVisible, false);
});
