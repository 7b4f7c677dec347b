// Posts the steps content.js reports to the Recorder's event listener, one at a time and in order.
// The listener's port is the one the Recorder's config sets: ListenerProbe writes it to
// listener.json in this folder when it starts. A step in another tab than the last one is
// preceded by a SelectWindow step, and closing a recorded tab is a CloseWindow step.

let queue = Promise.resolve();

function post(fields) {
  queue = queue.then(async () => {
    const settings = await (await fetch(chrome.runtime.getURL('listener.json'), { cache: 'no-store' })).json();
    await fetch('http://127.0.0.1:' + settings.port + '/', {
      method: 'POST',
      headers: { 'Content-Type': 'application/x-www-form-urlencoded' },
      body: new URLSearchParams(fields).toString()
    });
  }).catch(() => {});
}

// The service worker may be stopped between steps, so the last tab and the tabs' titles are kept
// in session storage.
function record(update) {
  queue = queue.then(async () => {
    const state = Object.assign({ lastTab: null, titles: {} }, await chrome.storage.session.get(['lastTab', 'titles']));
    update(state);
    await chrome.storage.session.set(state);
  }).catch(() => {});
}

chrome.runtime.onMessage.addListener((message, sender) => {
  const tab = sender.tab;
  if (!tab) return;
  // In a frame, the transaction is still named by the page title.
  const title = sender.frameId === 0 ? message.title : tab.title;
  record((state) => {
    if (state.lastTab !== null && state.lastTab !== tab.id) {
      post({ command: 'selectwindow', parameter: title, title: title });
    }
    state.lastTab = tab.id;
    state.titles[tab.id] = title;
    post(Object.assign({}, message, { title: title }));
  });
});

chrome.tabs.onRemoved.addListener((tabId, removeInfo) => {
  if (removeInfo.isWindowClosing) return;
  record((state) => {
    const title = state.titles[tabId];
    if (title !== undefined) {
      post({ command: 'closewindow', parameter: title, title: title });
      delete state.titles[tabId];
    }
  });
});
