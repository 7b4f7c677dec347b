// Records the user's steps on the page (click, typing, select, scroll) with the page title and the
// frame they happen in, and hands them to background.js, which posts them to the Recorder.

// Crypt's Old form, the data protocol's encoding for password values: the UTF-8 bytes, each
// (124 - byte + index * 3) modulo 256, written last to first and joined by ':'.
function encryptOld(text) {
  const bytes = new TextEncoder().encode(text);
  const parts = [];
  for (let index = 0; index < bytes.length; index++) {
    parts.push((124 - bytes[index] + index * 3) & 255);
  }
  return parts.reverse().join(':');
}

// The frame this document runs in: its name, else its element's id, else its index; "" at the top.
function frameName() {
  if (window === window.top) return '';
  if (window.name) return window.name;
  if (window.frameElement && window.frameElement.id) return window.frameElement.id;
  for (let index = 0; index < window.parent.frames.length; index++) {
    if (window.parent.frames[index] === window) return String(index);
  }
  return '';
}

function isUnique(path, el) {
  try {
    const found = document.evaluate(path, document, null, XPathResult.ORDERED_NODE_SNAPSHOT_TYPE, null);
    return found.snapshotLength === 1 && found.snapshotItem(0) === el;
  } catch (e) {
    return false;
  }
}

// An xpath locator: by id, name (and value for radios and checkboxes) or link text where that
// finds only this element, else by position under the nearest ancestor that has one.
function xpath(el) {
  if (!el || el.nodeType !== 1) return '';
  const tag = el.tagName.toLowerCase();
  if (tag === 'html') return '/html';
  const candidates = [];
  const attr = (name, value) => (value && value.indexOf('"') < 0 ? '[@' + name + '="' + value + '"]' : null);
  if (attr('id', el.id)) candidates.push('//*' + attr('id', el.id));
  const byName = attr('name', el.getAttribute('name'));
  if (byName) {
    candidates.push('//' + tag + byName);
    if (attr('value', el.getAttribute('value'))) candidates.push('//' + tag + byName + attr('value', el.getAttribute('value')));
  }
  const text = (el.textContent || '').trim();
  if ((tag === 'a' || tag === 'button') && text && text.indexOf('"') < 0) {
    candidates.push('//' + tag + '[normalize-space()="' + text.replace(/\s+/g, ' ') + '"]');
  }
  for (const path of candidates) {
    if (isUnique(path, el)) return path;
  }
  let index = 1;
  for (let sibling = el.previousElementSibling; sibling; sibling = sibling.previousElementSibling) {
    if (sibling.tagName === el.tagName) index++;
  }
  return xpath(el.parentElement) + '/' + tag + '[' + index + ']';
}

function send(fields) {
  fields.title = document.title;
  fields.target = frameName();
  try {
    chrome.runtime.sendMessage(fields);
  } catch (e) {
    // The extension was reloaded: this page no longer records.
  }
}

const textTypes = ['text', 'password', 'email', 'search', 'tel', 'url', 'number', 'date', 'datetime-local', 'month', 'week', 'time', 'color', 'range'];

function isTextField(el) {
  return el.tagName === 'TEXTAREA' || (el.tagName === 'INPUT' && textTypes.indexOf(el.type) >= 0);
}

// A click on a link, button or control is a Click; on any other element a ClickAt. Clicks in
// text fields and lists are left to the change event, and a click on a label is recorded as the
// click on its control that follows it.
document.addEventListener('click', (event) => {
  const el = event.target;
  if (!el || el.nodeType !== 1 || isTextField(el) || el.closest('select, option') || el.tagName === 'INPUT' && el.type === 'file') return;
  const control = el.closest('a, button, input, label, [onclick], [role="button"]');
  if (control && control.tagName === 'LABEL' && control.control) return;
  send(control ? { command: 'click', name: xpath(control) } : { command: 'clickat', name: xpath(el) });
}, true);

// Typed text and chosen options, once the field is left. A password goes in Crypt's Old form.
document.addEventListener('change', (event) => {
  const el = event.target;
  if (el.tagName === 'SELECT' && el.selectedIndex >= 0) {
    send({ command: 'select', name: xpath(el), value: el.options[el.selectedIndex].text });
  } else if (isTextField(el)) {
    if (el.type === 'password') {
      if (el.value) send({ command: 'type', name: xpath(el), value: encryptOld(el.value), encrypted: 'true' });
    } else {
      send({ command: 'type', name: xpath(el), value: el.value });
    }
  }
}, true);

// The page's scroll position "x,y", once scrolling has stopped.
let scrollTimer = null;
let lastScroll = '0,0';
window.addEventListener('scroll', () => {
  if (window !== window.top) return;
  clearTimeout(scrollTimer);
  scrollTimer = setTimeout(() => {
    const position = Math.round(window.scrollX) + ',' + Math.round(window.scrollY);
    if (position !== lastScroll) {
      lastScroll = position;
      send({ command: 'scroll', data: position });
    }
  }, 500);
}, true);
