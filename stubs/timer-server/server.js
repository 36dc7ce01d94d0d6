// Stand-in for the timer server (the server that commands the shop's PCs), written for this project's tests and start command.
// Usage: node server.js PORT   (listens on 127.0.0.1:PORT only; state lives in memory, seeded from seed.json beside this file)
'use strict';
const fs = require('fs');
const path = require('path');
const { WebSocketServer } = require('ws');

const port = Number(process.argv[2]);
if (!Number.isInteger(port) || port < 1 || port > 65535) {
  console.error('usage: node server.js PORT');
  process.exit(2);
}

// ---- state ----
const seed = JSON.parse(fs.readFileSync(path.join(__dirname, 'seed.json'), 'utf8'));
const started = Date.now();
const passwords = {};                       // level (string) -> password
for (const [lv, pw] of Object.entries(seed.passwords || {})) passwords[String(lv)] = String(pw);
const machines = (seed.machines || []).map(m => ({
  mid: Number(m.mid), card_idx: Number(m.card_idx) || 0, end: started + (Number(m.secs) || 0) * 1000,
})).sort((a, b) => a.mid - b.mid);
const cards = [];                           // {idx, cid, value}
let period = 0;                             // settlement period; CLEAR_DAILY_SETTLEMENT starts the next one
let totalCharge = 0, totalWithdraw = 0;
// record: {mid, card_idx, kid, category, amount, after_value, secs, at (ms), period}
const records = (seed.records || []).map(r => ({
  mid: Number(r.mid) || 0, card_idx: Number(r.card_idx) || 0, kid: Number(r.kid) || 0,
  category: Number(r.category) || 0, amount: Number(r.amount) || 0, after_value: Number(r.after_value) || 0,
  secs: Number(r.secs) || 0, at: started - (Number(r.secs_ago) || 0) * 1000, period: 0,
})).sort((a, b) => a.at - b.at);

function addRecord(r) { records.push(Object.assign({ at: Date.now(), period }, r)); }
function remaining(m) { return Math.max(0, Math.ceil((m.end - Date.now()) / 1000)); }
function findCard(cid) { cid = str(cid); return cards.find(c => c.cid === cid); }
function findMachine(mid) { mid = num(mid); return machines.find(m => m.mid === mid); }
function str(x) { return x === undefined || x === null ? '' : String(x).trim(); }
function num(x) { const s = str(x); return s === '' ? NaN : Number(s); }
function isoDate(ms) { return new Date(ms).toISOString(); }
function localDay(ms) {
  const d = new Date(ms), p = n => String(n).padStart(2, '0');
  return d.getFullYear() + '-' + p(d.getMonth() + 1) + '-' + p(d.getDate());
}

class Refusal extends Error {}
function refuse(msg) { throw new Refusal(msg); }
const NO_CARD = '등록되지 않은 카드입니다.';
const NO_MACHINE = '알 수 없는 기계입니다.';

function needCard(req) { return findCard(req.card) || refuse(NO_CARD); }
function needMachine(req) { return findMachine(req.mid) || refuse(NO_MACHINE); }
function needDate(req) {
  const d = str(req.date);
  if (!/^\d{4}-\d{2}-\d{2}$/.test(d)) refuse('날짜 형식이 올바르지 않습니다. (yyyy-MM-dd)');
  return d;
}
function needAmount(x) {
  const n = num(x);
  if (!Number.isInteger(n) || n <= 0) refuse('금액이 올바르지 않습니다.');
  return n;
}

function settlementList() {
  return machines.map(m => {
    let total = 0, service = 0;
    for (const r of records) {
      if (r.mid !== m.mid || r.period !== period) continue;
      if (r.category === 0) total += r.amount;
      if (r.category === 6) service++;
    }
    return { mid: m.mid, total_amount: total, service_count: service };
  });
}

// ---- commands: each returns the extra reply fields (any values; sent as strings) ----
const commands = {
  MANAGER_LOGIN(req) {
    const pw = str(req.password);
    const level = Object.keys(passwords).find(lv => passwords[lv] === pw);
    if (pw === '' || level === undefined) refuse('비밀번호가 일치하지 않습니다.');
    return { level };
  },
  MANAGER_CHANGE_PASSWORD(req) {
    const level = str(num(req.level));
    if (!(level in passwords)) refuse('알 수 없는 등급입니다.');
    if (passwords[level] !== str(req.password)) refuse('비밀번호가 일치하지 않습니다.');
    const np = str(req.new_password);
    if (np === '') refuse('새 비밀번호가 비어 있습니다.');
    if (Object.keys(passwords).some(lv => lv !== level && passwords[lv] === np)) refuse('다른 등급이 사용하는 비밀번호입니다.');
    passwords[level] = np;
    return {};
  },
  QUERY_CARD(req) {
    const c = needCard(req);
    return { idx: c.idx, card: c.cid, credit: c.value };
  },
  CHARGE_TO_CARD(req) {
    const c = needCard(req);
    const amount = needAmount(req.amount);
    c.value += amount;
    totalCharge += amount;
    addRecord({ mid: 0, card_idx: c.idx, kid: 0, category: 0, amount, after_value: c.value, secs: 0 });
    return { idx: c.idx, card: c.cid, value: c.value };
  },
  RESET_CARD(req) {
    const c = needCard(req);
    totalWithdraw += c.value;
    c.value = 0;
    return { idx: c.idx, card: c.cid, value: 0 };
  },
  REGISTER_CARD(req) {
    const idx = num(req.idx), cid = str(req.card);
    if (!Number.isInteger(idx) || idx <= 0) refuse('카드 번호가 올바르지 않습니다.');
    if (cid === '') refuse('카드 ID가 비어 있습니다.');
    if (cards.some(c => c.idx === idx)) refuse('이미 사용 중인 카드 번호입니다.');
    if (findCard(cid)) refuse('이미 등록된 카드입니다.');
    cards.push({ idx, cid, value: 0 });
    cards.sort((a, b) => a.idx - b.idx);
    return { idx, card: cid };
  },
  LIST_CARD(req) {
    const from = str(req.idx) === '' ? 0 : num(req.idx);
    if (Number.isNaN(from)) refuse('카드 번호가 올바르지 않습니다.');
    return { cards: JSON.stringify(cards.filter(c => c.idx > from).map(c => ({ idx: c.idx, cid: c.cid, value: c.value }))) };
  },
  CARD_HISTORY_v2(req) {
    const idx = num(req.card_idx);
    if (!cards.some(c => c.idx === idx)) refuse(NO_CARD);
    const day = needDate(req);
    const log = records.filter(r => r.card_idx === idx && localDay(r.at) === day).map(r => ({
      kid: r.kid, mid: r.mid, category: r.category, amount: r.amount, after_value: r.after_value, secs: r.secs, reg_dt: isoDate(r.at),
    }));
    return { card_idx: idx, log: JSON.stringify(log) };
  },
  LIST_MACHINE() {
    return { machines: JSON.stringify(machines.map(m => ({ mid: m.mid, card_idx: m.card_idx, secs: remaining(m) }))) };
  },
  MACHINE_HISTORY_v2(req) {
    const m = needMachine(req);
    const day = needDate(req);
    const log = records.filter(r => r.mid === m.mid && localDay(r.at) === day).map(r => ({
      card_idx: r.card_idx, kid: r.kid, category: r.category, amount: r.amount, after_value: r.after_value, secs: r.secs, reg_dt: isoDate(r.at),
    }));
    return { mid: m.mid, log: JSON.stringify(log) };
  },
  DELETE_TIME(req) {
    const m = needMachine(req);
    const asked = str(req.secs) === '' ? 0 : num(req.secs);
    if (!Number.isInteger(asked) || asked < 0) refuse('시간이 올바르지 않습니다.');
    const left = remaining(m);
    const taken = asked === 0 ? left : Math.min(asked, left);
    const now = Date.now();
    m.end = taken === left ? now : Math.max(now, m.end - taken * 1000);
    addRecord({ mid: m.mid, card_idx: m.card_idx, kid: 0, category: 2, amount: 0, after_value: 0, secs: taken, at: now });
    return { mid: m.mid };
  },
  REBOOT_PC(req) { const m = needMachine(req); console.log('REBOOT_PC -> machine ' + m.mid); return { mid: m.mid }; },
  SHUTDOWN_PC(req) { const m = needMachine(req); console.log('SHUTDOWN_PC -> machine ' + m.mid); return { mid: m.mid }; },
  REBOOT_ALL_PC() { console.log('REBOOT_ALL_PC -> all machines (' + machines.map(m => m.mid).join(', ') + ')'); return {}; },
  SHUTDOWN_ALL_PC() { console.log('SHUTDOWN_ALL_PC -> all machines (' + machines.map(m => m.mid).join(', ') + ')'); return {}; },
  DAILY_SETTLEMENT() {
    const del = machines.map(m => ({
      mid: m.mid,
      total_amount: records.filter(r => r.mid === m.mid && r.period === period && r.category === 2).reduce((s, r) => s + r.secs, 0),
    }));
    return { settlement: JSON.stringify(settlementList()), delete: JSON.stringify(del), total_withdraw: totalWithdraw, total_charge: totalCharge };
  },
  CLEAR_DAILY_SETTLEMENT() {
    period++;
    totalCharge = 0;
    totalWithdraw = 0;
    return { data: JSON.stringify(settlementList()) };
  },
};

// ---- one message in, one reply out ----
function handle(text) {
  let req;
  try { req = JSON.parse(String(text).trim()); } catch (e) { req = undefined; }
  if (req === null || typeof req !== 'object' || Array.isArray(req)) return { ID: '', error: '1', err_msg: '잘못된 요청입니다.' };
  const id = str(req.ID);
  const cmd = Object.prototype.hasOwnProperty.call(commands, id) ? commands[id] : null;
  if (!cmd) return { ID: id, error: '1', err_msg: '알 수 없는 명령입니다.' };
  try {
    const reply = { ID: id, error: '0' };
    for (const [k, v] of Object.entries(cmd(req))) reply[k] = String(v);
    return reply;
  } catch (e) {
    if (!(e instanceof Refusal)) console.error(id + ' failed:', e);
    return { ID: id, error: '1', err_msg: e instanceof Refusal ? e.message : '서버 오류입니다.' };
  }
}

const wss = new WebSocketServer({ host: '127.0.0.1', port });
wss.on('listening', () => console.log('timer-server listening on 127.0.0.1:' + port));
wss.on('error', e => { console.error('timer-server: ' + e.message); process.exit(1); });
wss.on('connection', ws => {
  ws.on('message', data => ws.send(JSON.stringify(handle(data.toString('utf8')))));
  ws.on('error', () => {});
});
